using HelloWorld;
using Unity.Netcode;
using UnityEngine;

public class PlayersManager : NetworkSingleton<PlayersManager>
{

    /// <summary>
    /// Only the server writes the count; every client reads it.
    /// </summary>
    private NetworkVariable<int> playersInGame = new NetworkVariable<int>(0, NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission.Server);

    public int PlayersInGame => playersInGame.Value;
    void Start()
    {
        // Counts only on the server, so these callbacks never change the value on clients.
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
        // Does nothing until a client or server is running.
        if (!NetworkManager.Singleton.IsClient && !NetworkManager.Singleton.IsServer) return;

        // A dedicated server adds HelloWorldPlayer to every player object, and hosts and clients
        // to the local one. This runs every frame, and GetComponent returns the first match.
        if (NetworkManager.Singleton.IsServer && !NetworkManager.Singleton.IsClient)
        {
            foreach (ulong uid in NetworkManager.Singleton.ConnectedClientsIds)
            {
                NetworkManager.Singleton.SpawnManager.GetPlayerNetworkObject(uid).gameObject.AddComponent<HelloWorldPlayer>();
                NetworkManager.Singleton.SpawnManager.GetPlayerNetworkObject(uid).GetComponent<HelloWorldPlayer>().Sent();
            }
        }
        else
        {
            var playerObject = NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject();
            playerObject.gameObject.AddComponent<HelloWorldPlayer>();
            playerObject.GetComponent<HelloWorldPlayer>().Sent();
        }

    }

}
