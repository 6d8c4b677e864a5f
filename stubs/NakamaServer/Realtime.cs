// Stand-in for the Nakama server's realtime socket: JSON envelopes over a WebSocket, requests
// answered with the same "cid". Relayed matches only: a match is made by the first match_join
// that names its id, match_data_send is relayed as match_data to the other sessions of the match,
// joins and leaves are announced to the others as match_presence_event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace NakamaServer
{
    public class Realtime
    {
        private class Connection
        {
            public string SessionId;
            public string UserId;
            public string Username;
            public WebSocket Socket;
            public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);

            public JsonObject Presence()
            {
                return new JsonObject { ["user_id"] = UserId, ["session_id"] = SessionId, ["username"] = Username };
            }
        }

        // Realtime error codes as the client knows them.
        private const int UnrecognizedPayload = 1, BadInput = 3;

        private readonly object m_Lock = new object();
        private readonly Dictionary<string, List<Connection>> m_Matches = new Dictionary<string, List<Connection>>();

        /// <summary>Serves one socket until it closes; its matches are left then.</summary>
        public async Task Run(WebSocket socket, TokenClaims claims)
        {
            var self = new Connection
            {
                SessionId = Guid.NewGuid().ToString(),
                UserId = claims.UserId,
                Username = claims.Username,
                Socket = socket,
            };
            Console.WriteLine($"[nakama] socket connected: session {self.SessionId} user {self.UserId}");
            var outgoing = new List<(Connection, string)>();
            try
            {
                string text;
                while ((text = await Receive(socket)) != null)
                {
                    outgoing.Clear();
                    lock (m_Lock)
                        Handle(self, text, outgoing);
                    await SendAll(outgoing);
                }
            }
            catch (WebSocketException)
            {
                // The peer went away without a close handshake; treated as a close.
            }
            finally
            {
                outgoing.Clear();
                lock (m_Lock)
                    Drop(self, outgoing);
                await SendAll(outgoing);
                Console.WriteLine($"[nakama] socket closed: session {self.SessionId}");
            }
            if (socket.State == WebSocketState.CloseReceived)
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
        }

        private void Handle(Connection self, string text, List<(Connection, string)> outgoing)
        {
            JsonObject envelope;
            try
            {
                envelope = JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException)
            {
                envelope = null;
            }
            string cid = (string)envelope?["cid"];
            KeyValuePair<string, JsonNode> payload = envelope?.FirstOrDefault(p => p.Key != "cid") ?? default;
            JsonObject message = payload.Value as JsonObject ?? new JsonObject();

            switch (payload.Key)
            {
                // Only match_id is read, so a join by matchmaker token, which Nakama accepts, gets
                // the missing match ID error here.
                case "match_join":
                    JoinMatch(self, cid, message, outgoing);
                    break;
                case "match_leave":
                    LeaveMatch(self, (string)message["match_id"], outgoing);
                    Reply(self, cid, null, null, outgoing);
                    break;
                case "match_data_send":
                    RelayMatchData(self, message, outgoing);
                    break;
                // Every other envelope gets this error, including a ping, which Nakama answers
                // with a pong.
                default:
                    ReplyError(self, cid, UnrecognizedPayload, "Unrecognized message.", outgoing);
                    break;
            }
        }

        private void JoinMatch(Connection self, string cid, JsonObject message, List<(Connection, string)> outgoing)
        {
            string matchId = (string)message["match_id"];
            if (string.IsNullOrEmpty(matchId))
            {
                ReplyError(self, cid, BadInput, "Match ID is required.", outgoing);
                return;
            }
            if (!m_Matches.TryGetValue(matchId, out List<Connection> members))
            {
                members = new List<Connection>();
                m_Matches.Add(matchId, members);
                Console.WriteLine($"[nakama] match created on first join: {matchId}");
            }
            bool isNew = !members.Contains(self);
            if (isNew)
                members.Add(self);
            Console.WriteLine($"[nakama] session {self.SessionId} joined match {matchId} ({members.Count} present)");

            // The joiner's own presence goes in "self", the others' in "presences".
            var others = new JsonArray(members.Where(m => m != self).Select(m => (JsonNode)m.Presence()).ToArray());
            Reply(self, cid, "match", new JsonObject
            {
                ["match_id"] = matchId,
                ["authoritative"] = false,
                ["label"] = "",
                ["size"] = members.Count,
                ["presences"] = others,
                ["self"] = self.Presence(),
            }, outgoing);
            if (isNew)
                AnnouncePresence(matchId, members, self, "joins", outgoing);
        }

        private void LeaveMatch(Connection self, string matchId, List<(Connection, string)> outgoing)
        {
            if (matchId == null || !m_Matches.TryGetValue(matchId, out List<Connection> members) || !members.Remove(self))
                return;
            Console.WriteLine($"[nakama] session {self.SessionId} left match {matchId} ({members.Count} present)");
            if (members.Count == 0)
                m_Matches.Remove(matchId);
            else
                AnnouncePresence(matchId, members, self, "leaves", outgoing);
        }

        private void AnnouncePresence(string matchId, List<Connection> members, Connection who, string kind,
            List<(Connection, string)> outgoing)
        {
            foreach (Connection other in members.Where(m => m != who))
            {
                var presenceEvent = new JsonObject { ["match_id"] = matchId, [kind] = new JsonArray(who.Presence()) };
                outgoing.Add((other, new JsonObject { ["match_presence_event"] = presenceEvent }.ToJsonString()));
            }
        }

        /// <summary>Dropped silently when the sender is not in the match, as the client expects no answer.</summary>
        private void RelayMatchData(Connection self, JsonObject message, List<(Connection, string)> outgoing)
        {
            string matchId = (string)message["match_id"];
            if (matchId == null || !m_Matches.TryGetValue(matchId, out List<Connection> members) || !members.Contains(self))
                return;
            IEnumerable<Connection> targets = members.Where(m => m != self);
            if (message["presences"] is JsonArray presences && presences.Count > 0)
            {
                var sessionIds = presences.Select(p => (string)p?["session_id"]).ToHashSet();
                targets = targets.Where(m => sessionIds.Contains(m.SessionId));
            }
            // op_code is an int64, which the client writes as a JSON string; data is base64 text.
            JsonNode opCode = message["op_code"];
            var matchData = new JsonObject
            {
                ["match_id"] = matchId,
                ["presence"] = self.Presence(),
                ["op_code"] = opCode == null ? "0" : opCode.GetValueKind() == JsonValueKind.String ? (string)opCode : opCode.ToJsonString(),
                ["data"] = (string)message["data"] ?? "",
            };
            string text = new JsonObject { ["match_data"] = matchData }.ToJsonString();
            foreach (Connection target in targets)
                outgoing.Add((target, text));
        }

        private void Drop(Connection self, List<(Connection, string)> outgoing)
        {
            foreach (string matchId in m_Matches.Where(p => p.Value.Contains(self)).Select(p => p.Key).ToList())
                LeaveMatch(self, matchId, outgoing);
        }

        /// <summary>An answer to a request: the same cid, and the payload if there is one.</summary>
        private static void Reply(Connection self, string cid, string name, JsonObject payload, List<(Connection, string)> outgoing)
        {
            var envelope = new JsonObject { ["cid"] = cid };
            if (name != null)
                envelope[name] = payload;
            outgoing.Add((self, envelope.ToJsonString()));
        }

        private static void ReplyError(Connection self, string cid, int code, string message, List<(Connection, string)> outgoing)
        {
            Reply(self, cid, "error", new JsonObject { ["code"] = code, ["message"] = message }, outgoing);
        }

        private static async Task SendAll(List<(Connection, string)> outgoing)
        {
            foreach ((Connection target, string text) in outgoing)
            {
                await target.SendLock.WaitAsync();
                try
                {
                    if (target.Socket.State == WebSocketState.Open)
                        await target.Socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                catch (WebSocketException)
                {
                    // That peer is gone; its own loop cleans up.
                }
                finally
                {
                    target.SendLock.Release();
                }
            }
        }

        /// <summary>One whole text message, or null once the peer closes.</summary>
        private static async Task<string> Receive(WebSocket socket)
        {
            // No size limit is applied to an incoming message, whereas Nakama closes a socket
            // whose message exceeds its configured maximum.
            var buffer = new byte[8192];
            using var message = new MemoryStream();
            while (true)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                    return null;
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                    return Encoding.UTF8.GetString(message.ToArray());
            }
        }
    }
}
