/*
 * Counts connected players on the server in a network variable that every peer displays each
 * frame, and wires a button to reposition players. A dedicated server moves each connected
 * client's player object. A host or client moves only its local player, which on a host applies
 * the move directly because Move sees a server.
 */
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerManager : NetworkSingleton<PlayerManager>
{
    public Button moveButton;
    public TextMeshProUGUI playersInGameText;

    NetworkVariable<int> playersInGame = new NetworkVariable<int>(0);

    public int PlayersInGame
    {
        get
        {
            return playersInGame.Value;
        }
    }

    void Start()
    {
        moveButton.onClick.AddListener(MovePlayers);

        NetworkManager.Singleton.OnClientConnectedCallback += (id) =>
        {
            // Only the server changes the count, since NetworkVariable writes default to server
            // only.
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

    void MovePlayers()
    {
        Debug.Log("onclick");

        // A server that is not also a client is a dedicated server with no local player object.
        if(NetworkManager.Singleton.IsServer && !NetworkManager.Singleton.IsClient)
        {
            foreach(ulong clientId in NetworkManager.Singleton.ConnectedClientsIds)
            {
                NetworkManager.Singleton.SpawnManager.GetPlayerNetworkObject(clientId).GetComponent<PlayerController>().Move();
            }
        }
        else
        {
            var playerController = NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().GetComponent<PlayerController>();
            playerController.Move();
        }
    }


    // Update is called once per frame
    void Update()
    {
        playersInGameText.text = $"Players in game : {PlayersInGame}";
    }
}
