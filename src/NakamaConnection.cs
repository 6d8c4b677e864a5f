/*
 * Asset holding the Nakama server settings plus the client, session and socket shared by the game.
 * Connect builds the client and reuses a stored, unexpired session token; otherwise it
 * authenticates with a device id persisted in PlayerPrefs and saves the new token. It then opens
 * the socket, which is usable only after Connect finishes. FindMatch and CancelMatchmaking use
 * that socket and share the last matchmaking ticket.
 */
using System;
using System.Collections.Generic;
using Nakama;
using System.Threading.Tasks;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class NakamaConnection : ScriptableObject
{
    public string Scheme = "http";
    public string Host = "203.0.113.10";
    public int Port = 7350;
    public string ServerKey = "defaultkey";

    public IClient Client;
    public ISession Session;
    public ISocket Socket;

    string currentMatchmakingTicket;
    string currentMatchId;

    private const string SessionPrefName = "nakama.session";
    private const string DeviceIdentifierPrefName = "nakama.deviceUniqueIdentifier";

    public async Task Connect()
    {
        Client = new Client(Scheme, Host, Port, ServerKey, UnityWebRequestAdapter.Instance);

        var authToken = PlayerPrefs.GetString(SessionPrefName);
        if (!string.IsNullOrEmpty(authToken))
        {
            var savedSession = Nakama.Session.Restore(authToken);
            // An expired saved token falls through to device authentication below.
            if (!savedSession.IsExpired)
            {
                Session = savedSession;
            }
        }

        if (Session == null)
        {
            string deviceUniqueIdentifier;
            if (PlayerPrefs.HasKey(DeviceIdentifierPrefName))
            {
                deviceUniqueIdentifier = PlayerPrefs.GetString(DeviceIdentifierPrefName);
            }
            else
            {
                deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
                // When no identifier is reported, a random GUID replaces it; the GUID is saved, so
                // later runs reuse the same id.
                if (deviceUniqueIdentifier == "n/a")
                {
                    deviceUniqueIdentifier = Guid.NewGuid().ToString();
                }
                PlayerPrefs.SetString(DeviceIdentifierPrefName, deviceUniqueIdentifier);
            }
            Session = await Client.AuthenticateDeviceAsync(deviceUniqueIdentifier);
            PlayerPrefs.SetString(SessionPrefName, Session.AuthToken);
        }

        Socket = Client.NewSocket();
        await Socket.ConnectAsync(Session);
    }

    public async Task FindMatch(int minPlayers = 2, int maxPlayers = 4)
    {
        var query = "*";

        var matchmakingProperties = new Dictionary<string, string>
        {
            { "engine", "unity" }
        };

        // The query "*" matches any entry; only the latest ticket is kept, so CancelMatchmaking
        // removes just that one.
        var ticket = await Socket.AddMatchmakerAsync(query, minPlayers, maxPlayers, null);
        currentMatchmakingTicket = ticket.Ticket;
    }

    public async Task CancelMatchmaking()
    {
        await Socket.RemoveMatchmakerAsync(currentMatchmakingTicket);
    }
}
