/*
 * Joins a Nakama match given on the command line and keeps one remote-player object per other
 * session. Start connects the shared NakamaConnection, routes presence events to the main thread,
 * and then joins. Once joined, it spawns the players already present and raises onLobbyReady,
 * which other components use to begin listening for match state. Later presence joins and leaves
 * add or destroy remote players keyed by session id, and SendMatchState is the shared send path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Events;
using Nakama;
using Nakama.TinyJson;
using Unity.Netcode;
using UnityEngine;

public class MultiplayerController : MonoBehaviour
{
    public static MultiplayerController Singleton;

    public NakamaConnection NakamaConnection;
    public GameObject NetworkRemotePlayerPrefab;

    public IDictionary<string, GameObject> Players => players;
    public IUserPresence localUser;

    public MatchEvent onLobbyReady = new();

    IMatch currentMatch;
    private IDictionary<string, GameObject> players = new Dictionary<string, GameObject>();
    bool _isLobbyReady = false;
    private void Awake()
    {
        // Set in Awake so other components can reach it from their Start, where
        // BallNetworkRemoteSync subscribes to onLobbyReady.
        Singleton = this;
    }

    private async void Start()
    {
        var mainThread = UnityMainThreadDispatcher.Instance();

        await NakamaConnection.Connect();
        // Presence events are queued onto the Unity main thread, where the handler can create and
        // destroy GameObjects.
        NakamaConnection.Socket.ReceivedMatchPresence += presenceEvent =>
        {

            mainThread.Enqueue(() => OnReceivedMatchPresence(presenceEvent));

        };

        string[] args = System.Environment.GetCommandLineArgs();

        // Only the first argument after the executable path is used, taken as the match id.
        if (args.Length > 1)
        {
            //Application was opened by the server!
            OnServerClick(args[1]);
        }
    }

    private void Update()
    {
    }

    async void OnServerClick(string matchid)
    {
        var match = await NakamaConnection.Socket.JoinMatchAsync(matchid);
        localUser = match.Self;

        foreach (var user in match.Presences)
        {
            // The local session is skipped, so only other players get a remote object.
            if (!user.SessionId.Equals(localUser.SessionId))
            {
                Debug.Log("connected user ses id " + user.SessionId);
                SpawnPlayer(match.Id, user);
            }
        }

        currentMatch = match;

        onLobbyReady.Invoke(currentMatch);
    }

    void OnReceivedMatchPresence(IMatchPresenceEvent presenceEvent)
    {
        // Any event without leaves announces this client again, so newcomers learn its session id.
        // An event that arrives before this client's own join completes has no local user yet; the
        // announcement is then dropped with the other messages sent before the join.
        if (!presenceEvent.Leaves.Any())
        {
            SendMatchState(OpCodes.ServerJoined, MatchDataJson.ServerID(localUser?.SessionId));
        }

        foreach (var user in presenceEvent.Joins)
        {
            if (user.Equals(localUser))
                continue;

            //Spawn in the other player
            SpawnPlayer(presenceEvent.MatchId, user);
        }

        foreach (var user in presenceEvent.Leaves)
        {
            // The key check lets leaves for sessions never spawned pass without effect.
            if (players.ContainsKey(user.SessionId))
            {
                //Destroy the leaving player
                Destroy(players[user.SessionId]);
                players.Remove(user.SessionId);
            }
        }
    }

    void SpawnPlayer(string matchId, IUserPresence user, int spawnIndex = -1)
    {
        //Check if player has already spawned
        if (players.ContainsKey(user.SessionId)) return;

        // x is random between -2 and 2 while y and z are fixed, e.g. (1.3, 2, 12.6).
        var randomSpawn = new Vector3(UnityEngine.Random.Range(-2f, 2f), 2f, 12.6f);
        var remotePlayer = Instantiate(NetworkRemotePlayerPrefab, randomSpawn, Quaternion.identity);
        remotePlayer.GetComponent<PlayerNetworkRemoteSync>().NetworkData = new RemotePlayerNetworkData
        {
            MatchId = matchId,
            User = user
        };

        players.Add(user.SessionId, remotePlayer);
    }

    public void SendMatchState(long opCode, string state)
    {
        // Before a match is joined, messages are dropped instead of sent.
        if (currentMatch is not null)
        {
            NakamaConnection.Socket.SendMatchStateAsync(currentMatch.Id, opCode, state);
        }
    }

    public void SendMatchState(long opCode)
    {
        // Sends an empty payload, for op codes that carry no data; it expects a joined match.
        NakamaConnection.Socket.SendMatchStateAsync(currentMatch.Id, opCode, "");
    }
}
