/*
 * Counts connected clients on the server, in a network variable that every peer can read and only
 * the server writes. Every frame after networking starts, it makes sure the relevant player
 * objects have a HelloWorldPlayer and calls its Sent method.
 */
using HelloWorld;
using Unity.Netcode;
using UnityEngine;

public class PlayersManager : NetworkSingleton<PlayersManager>
{

    /// <summary>
    /// Starts at 0. Only the server's callbacks change it, and clients read the replicated value
    /// through PlayersInGame.
    /// </summary>
    private NetworkVariable<int> playersInGame = new NetworkVariable<int>(0, NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission.Server);

    public int PlayersInGame => playersInGame.Value;
    void Start()
    {
        // The callbacks fire for every connect and disconnect, but only the server instance
        // changes the count.
        NetworkManager.Singleton.OnClientConnectedCallback += (id) =>
        {
            if (IsServer)
            {
                playersInGame.Value++;

            }
        };
        NetworkManager.Singleton.OnClientDisconnectCallback += (id) =>
        {
            if (IsServer)
            {
                playersInGame.Value--;
            }
        };

    }
    private void Update()
    {
        // Does nothing until this peer is running as a client, host or server.
        if (!NetworkManager.Singleton.IsClient && !NetworkManager.Singleton.IsServer) return;

        // A dedicated server adds HelloWorldPlayer to every spawned player object, and hosts and
        // clients to the local one, once; every frame each sends its position.
        if (NetworkManager.Singleton.IsServer && !NetworkManager.Singleton.IsClient)
        {
            foreach (ulong uid in NetworkManager.Singleton.ConnectedClientsIds)
            {
                var playerObject = NetworkManager.Singleton.SpawnManager.GetPlayerNetworkObject(uid);
                // A client whose player object is not spawned yet is skipped this frame and
                // checked again on the next.
                if (playerObject == null) continue;
                if (playerObject.GetComponent<HelloWorldPlayer>() == null)
                    playerObject.gameObject.AddComponent<HelloWorldPlayer>();
                playerObject.GetComponent<HelloWorldPlayer>().Sent();
            }
        }
        else
        {
            // A host or client handles only its own local player object.
            var playerObject = NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject();
            if (playerObject == null) return;
            if (playerObject.GetComponent<HelloWorldPlayer>() == null)
                playerObject.gameObject.AddComponent<HelloWorldPlayer>();
            playerObject.GetComponent<HelloWorldPlayer>().Sent();
        }

    }

}
