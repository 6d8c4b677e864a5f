/*
 * Connects two players through Unity Lobby and Relay and starts Netcode on each side.
 * CreateOrJoinLobby signs in, tries a quick join and, only when that fails, creates a two-player
 * lobby carrying a relay join code. A joiner reads that code to set its transport up as client,
 * while the creator starts as host and keeps the lobby alive with heartbeats. The held lobby lets
 * OnDestroy delete it (host) or leave it (guest).
 */
using System.Collections;

using System.Collections.Generic;
using System.Threading.Tasks;
using Events;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using Unity.Services.Authentication;
using Unity.Services.Core;
using Unity.Services.Lobbies;
using Unity.Services.Lobbies.Models;
using Unity.Services.Relay;
using Unity.Services.Relay.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MatchMaker : MonoBehaviour
{
    public LobbyEvent onLobbyConnected;

    /// <summary>
    /// The creator writes the relay join code under this key and the joiner reads it back, so both
    /// sides depend on the same key.
    /// </summary>
    const string JoinCodeKey = "j";

    Lobby _connectedLobby;
    QueryResponse _lobbies;
    UnityTransport _transport;
    string _playerId;

    void Awake()
    {
        _transport = FindObjectOfType<UnityTransport>();
    }

    public async void CreateOrJoinLobby()
    {
        await Authenticate();

        // CreateLobby runs only when QuickJoinLobby returns null, which it does on any exception,
        // including when no lobby is open; if both fail, the listener is not invoked.
        Lobby lobby = await QuickJoinLobby() ?? await CreateLobby();

        _connectedLobby = lobby;

        if (_connectedLobby != null)
        {
            onLobbyConnected.Invoke(_connectedLobby);
        }
    }

    async Task Authenticate()
    {
        await UnityServices.InitializeAsync();
        // A player signed in earlier (by the relay set-up of a bot match) keeps that sign-in.
        if (!AuthenticationService.Instance.IsSignedIn)
            await AuthenticationService.Instance.SignInAnonymouslyAsync();
        _playerId = AuthenticationService.Instance.PlayerId;
    }

    async Task<Lobby> QuickJoinLobby()
    {
        try
        {
            // Attempt joining a lobby in queue.
            Lobby lobby = await Unity.Services.Lobbies.Lobbies.Instance.QuickJoinLobbyAsync();

            // A lobby without the join-code entry throws here and is treated like a failed quick
            // join, so a new lobby gets created instead.
            var joinAllocation = await RelayService.Instance.JoinAllocationAsync(lobby.Data[JoinCodeKey].Value);
            SetTransportAsClient(joinAllocation);
            NetworkManager.Singleton.StartClient();

            Debug.Log("started as client");
            return lobby;
        }
        catch (System.Exception)
        {
            Debug.Log("No lobbies available via quick join.");
            return null;
        }
    }

    async Task<Lobby> CreateLobby()
    {
        try
        {
            // Create a relay allocation and generate a join code to share with the lobby.
            var allocation = await RelayService.Instance.CreateAllocationAsync(2);
            var joinCode = await RelayService.Instance.GetJoinCodeAsync(allocation.AllocationId);

            // Create a lobby, adding the relay join code to the lobby data.
            var options = new CreateLobbyOptions
            {
                Data = new Dictionary<string, DataObject>
                {
                    {
                        JoinCodeKey, new DataObject(
                            visibility: DataObject.VisibilityOptions.Public,
                            value: joinCode)
                    }
                }
            };

            // The player limit of two matches the relay allocation made above.
            Lobby lobby = await Unity.Services.Lobbies.Lobbies.Instance.CreateLobbyAsync("Useless Lobby Name", 2, options);

            // Send a heartbeat every 15 seconds to keep the room alive
            StartCoroutine(HeartbeatLobbyCoroutine(lobby.Id, 15f));

            // Setup the transport as a host
            _transport.SetHostRelayData(allocation.RelayServer.IpV4, (ushort)allocation.RelayServer.Port, allocation.AllocationIdBytes, allocation.Key, allocation.ConnectionData);
            // The host starts only after the lobby exists, so a failure in any earlier step leaves
            // Netcode stopped.
            NetworkManager.Singleton.StartHost();
            Debug.Log("Started as host");
            return lobby;
        }
        catch (System.Exception)
        {
            Debug.Log("Failed creating a lobby.");
            return null;
        }
    }

    void SetTransportAsClient(JoinAllocation allocation)
    {
        _transport.SetClientRelayData(allocation.RelayServer.IpV4, (ushort)allocation.RelayServer.Port, allocation.AllocationIdBytes,
            allocation.Key, allocation.ConnectionData, allocation.HostConnectionData);
    }

    static IEnumerator HeartbeatLobbyCoroutine(string lobbyId, float waitTimeSeconds)
    {
        var delay = new WaitForSeconds(waitTimeSeconds);
        while (true)
        {
            // The ping is not awaited, so the loop keeps its fixed interval whatever the ping's
            // outcome.
            Unity.Services.Lobbies.Lobbies.Instance.SendHeartbeatPingAsync(lobbyId);
            yield return delay;
        }
    }

    void OnDestroy()
    {
        try
        {
            StopAllCoroutines();
            // Attempt to cleanup any joined lobby.
            if (_connectedLobby != null)
            {
                // Only the player who hosts the lobby deletes it; any other player just removes
                // itself.
                if (_connectedLobby.HostId == _playerId) Unity.Services.Lobbies.Lobbies.Instance.DeleteLobbyAsync(_connectedLobby.Id);
                else Unity.Services.Lobbies.Lobbies.Instance.RemovePlayerAsync(_connectedLobby.Id, _playerId);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log($"Error shutting down lobby: {e}");
            throw;
        }
    }

    public void LoadScene(string sceneToLoad)
    {
        NetworkManager.Singleton.SceneManager.LoadScene(sceneToLoad, LoadSceneMode.Single);
    }

    /// <summary>
    /// Fits the Netcode scene-load event signature; when a BackToMainMenu button exists it makes
    /// that button load FirstScene.
    /// </summary>
    void AddListener(ulong clientId, string sceneName, LoadSceneMode loadSceneMode)
    {
        if (GameObject.Find("BackToMainMenu"))
        {
            GameObject.Find("BackToMainMenu").GetComponent<Button>().onClick
                .AddListener(delegate { LoadScene("FirstScene"); });
        }
    }
}
