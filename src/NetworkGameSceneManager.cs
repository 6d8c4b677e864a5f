/*
 * On the server, creates one player object for each connected client once this manager spawns,
 * links it to that client's representer and spawns it with the client as owner. When the ready
 * count matches the client count, the server sets allPlayersReady. The replicated change then
 * tells ScoreManager on every instance, with 0.7 on the server and 0.5 on clients.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Netcode;
using UnityEngine;

public class NetworkGameSceneManager : NetworkBehaviour
{

    [SerializeField] private GameObject playerPrefab;
    public NetworkVariable<bool> allPlayersReady = new NetworkVariable<bool>(default,
        NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission.Server);

    private int _readyClientsCount;
    
    
    #region Unity Lifecycle

    private void OnEnable()
    {
        allPlayersReady.OnValueChanged += OnAllPlayersReady;
    }
    
    private void OnDisable()
    {
        allPlayersReady.OnValueChanged -= OnAllPlayersReady;
    }
    

    private void OnAllPlayersReady(bool previousValue , bool newValue)
    {
        if (previousValue != newValue)
        {
            float time = IsServer ? 0.7f : 0.5f;
            ScoreManager.AllPlayersAreReady?.Invoke(time);
        }
    }

    #endregion

    public override void OnNetworkSpawn()
    {
        if (IsServer)
        {
            SpawnAllPlayers();
        }

    }
    
    private void SpawnAllPlayers()
    {
        if (!IsServer) return;
        int spawnedCount = 0;
        
        
        
        foreach (KeyValuePair<ulong, NetworkClient> client in NetworkManager.Singleton.ConnectedClients)
        {
            NetworkPlayerRepresenter netPlayerRep = client.Value.PlayerObject.GetComponent<NetworkPlayerRepresenter>();
            
            spawnedCount++;
            GameObject go = Instantiate(playerPrefab);

            // Both links are plain fields set on the server's copy before spawning; they are not
            // replicated.
            netPlayerRep.playerGameObject = go;
            
            var netPlayer = go.GetComponent<NetworkPlayer>();
            netPlayer.playerRepresenter = netPlayerRep;

            var networkObj = go.GetComponent<NetworkObject>();
            
            networkObj.SpawnWithOwnership(client.Key);

            if (IsOwner)
            {
                _readyClientsCount++;
            }

            // When IsOwner holds, each pass adds one, so with two clients the count reaches 2 on
            // the second pass and the flag is set.
            if (IsServer && _readyClientsCount == NetworkManager.Singleton.ConnectedClients.Count)
            {
                allPlayersReady.Value = true;
            }
        }
    }
}
