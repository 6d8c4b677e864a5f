// Stand-in for Unity Lobby (Unity.Services.Lobbies and .Models): the lobbies live in memory in this
// process. CreateLobbyAsync makes one with the signed-in player as host; QuickJoinLobbyAsync joins
// an active lobby with a free slot or refuses (NoOpenLobbies); heartbeat, delete and remove-player
// refuse lobbies and players that do not exist. A lobby that has had no heartbeat for
// 30 seconds of the game's unscaled time is inactive and no longer found by quick join, as in the
// service. Each call hands back a copy, as a reply from the service is.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity.Services.Authentication;
using Unity.Services.Lobbies.Models;
using UnityEngine;

namespace Unity.Services.Lobbies
{
    /// <summary>
    /// Keeps every lobby in one list, with each lobby's last heartbeat time kept by id beside it.
    /// Each call checks the signed-in player, the lobby's existence or the host's rights, then
    /// changes the list and hands back a copy. A refusal comes as a faulted task that carries a
    /// LobbyServiceException with its reason.
    /// </summary>
    public interface ILobbyService
    {
        Task<Lobby> CreateLobbyAsync(string lobbyName, int maxPlayers, CreateLobbyOptions options = null);
        Task<Lobby> QuickJoinLobbyAsync();
        Task SendHeartbeatPingAsync(string lobbyId);
        Task DeleteLobbyAsync(string lobbyId);
        Task RemovePlayerAsync(string lobbyId, string playerId);
    }

    public static class Lobbies
    {
        private static ILobbyService s_Instance;

        public static ILobbyService Instance => s_Instance ??= new InMemoryLobbyService();
    }

    public class CreateLobbyOptions
    {
        public Dictionary<string, DataObject> Data { get; set; }
    }

    public enum LobbyExceptionReason
    {
        ValidationError = 16000,
        LobbyNotFound = 16001,
        PlayerNotFound = 16002,
        LobbyFull = 16004,
        NoOpenLobbies = 16006
    }

    public class LobbyServiceException : Exception
    {
        public LobbyExceptionReason Reason { get; }

        public LobbyServiceException(LobbyExceptionReason reason, string message) : base(message) { Reason = reason; }
    }

    internal sealed class InMemoryLobbyService : ILobbyService
    {
        private const double InactiveAfterSeconds = 30;

        private readonly List<Lobby> m_Lobbies = new List<Lobby>();
        private readonly Dictionary<string, double> m_LastHeartbeat = new Dictionary<string, double>();

        private static string CallerId => AuthenticationService.Instance.PlayerId;

        public Task<Lobby> CreateLobbyAsync(string lobbyName, int maxPlayers, CreateLobbyOptions options = null)
        {
            if (!AuthenticationService.Instance.IsSignedIn)
                return Refuse<Lobby>(LobbyExceptionReason.ValidationError, "The player is not signed in.");
            if (string.IsNullOrEmpty(lobbyName) || maxPlayers < 1)
                return Refuse<Lobby>(LobbyExceptionReason.ValidationError, "A lobby needs a name and at least one player slot.");
            var lobby = new Lobby
            {
                Id = Guid.NewGuid().ToString("N"),
                Name = lobbyName,
                MaxPlayers = maxPlayers,
                HostId = CallerId,
                Players = new List<Player> { new Player { Id = CallerId } },
                Data = options?.Data != null
                    ? options.Data.ToDictionary(p => p.Key, p => new DataObject(p.Value.Visibility, p.Value.Value))
                    : new Dictionary<string, DataObject>()
            };
            m_Lobbies.Add(lobby);
            m_LastHeartbeat[lobby.Id] = Time.unscaledTimeAsDouble;
            // The task is already complete when it is returned, so an await resumes in the same
            // frame. The real service replies only after a network round trip.
            return Task.FromResult(lobby.Copy(CallerId));
        }

        public Task<Lobby> QuickJoinLobbyAsync()
        {
            if (!AuthenticationService.Instance.IsSignedIn)
                return Refuse<Lobby>(LobbyExceptionReason.ValidationError, "The player is not signed in.");
            Lobby lobby = m_Lobbies.FirstOrDefault(l => IsActive(l) && l.AvailableSlots > 0 && l.Players.All(p => p.Id != CallerId));
            if (lobby == null)
                return Refuse<Lobby>(LobbyExceptionReason.NoOpenLobbies, "Failed to find any open lobbies matching the search criteria.");
            lobby.Players.Add(new Player { Id = CallerId });
            return Task.FromResult(lobby.Copy(CallerId));
        }

        public Task SendHeartbeatPingAsync(string lobbyId)
        {
            if (!TryFind(lobbyId, out Lobby lobby)) return NotFound<object>(lobbyId);
            if (lobby.HostId != CallerId)
                return Refuse<object>(LobbyExceptionReason.ValidationError, "Only the host can send a heartbeat for the lobby.");
            m_LastHeartbeat[lobby.Id] = Time.unscaledTimeAsDouble;
            return Task.CompletedTask;
        }

        public Task DeleteLobbyAsync(string lobbyId)
        {
            if (!TryFind(lobbyId, out Lobby lobby)) return NotFound<object>(lobbyId);
            if (lobby.HostId != CallerId)
                return Refuse<object>(LobbyExceptionReason.ValidationError, "Only the host can delete the lobby.");
            m_Lobbies.Remove(lobby);
            m_LastHeartbeat.Remove(lobby.Id);
            return Task.CompletedTask;
        }

        /// <summary>When the host leaves, the next player becomes host; the last player to leave ends the lobby.</summary>
        public Task RemovePlayerAsync(string lobbyId, string playerId)
        {
            if (!TryFind(lobbyId, out Lobby lobby)) return NotFound<object>(lobbyId);
            Player player = lobby.Players.FirstOrDefault(p => p.Id == playerId);
            if (player == null)
                return Refuse<object>(LobbyExceptionReason.PlayerNotFound, $"Player {playerId} is not in lobby {lobbyId}.");
            if (playerId != CallerId && lobby.HostId != CallerId)
                return Refuse<object>(LobbyExceptionReason.ValidationError, "Only the host can remove another player.");
            lobby.Players.Remove(player);
            if (lobby.Players.Count == 0)
            {
                m_Lobbies.Remove(lobby);
                m_LastHeartbeat.Remove(lobby.Id);
            }
            else if (lobby.HostId == playerId)
                lobby.HostId = lobby.Players[0].Id;
            return Task.CompletedTask;
        }

        private bool IsActive(Lobby lobby) => Time.unscaledTimeAsDouble - m_LastHeartbeat[lobby.Id] < InactiveAfterSeconds;

        private bool TryFind(string lobbyId, out Lobby lobby)
        {
            lobby = m_Lobbies.FirstOrDefault(l => l.Id == lobbyId);
            return lobby != null;
        }

        private static Task NotFound<T>(string lobbyId) => Refuse<T>(LobbyExceptionReason.LobbyNotFound, $"Lobby {lobbyId} was not found.");

        private static Task<T> Refuse<T>(LobbyExceptionReason reason, string message) =>
            Task.FromException<T>(new LobbyServiceException(reason, message));
    }
}

namespace Unity.Services.Lobbies.Models
{
    public class Lobby
    {
        public string Id { get; internal set; }
        public string Name { get; internal set; }
        public int MaxPlayers { get; internal set; }
        public int AvailableSlots => MaxPlayers - Players.Count;
        public string HostId { get; internal set; }
        public List<Player> Players { get; internal set; }
        public Dictionary<string, DataObject> Data { get; internal set; }

        /// <summary>The lobby as the service shows it to a player: data marked Private is the host's alone.</summary>
        internal Lobby Copy(string viewerId) => new Lobby
        {
            Id = Id,
            Name = Name,
            MaxPlayers = MaxPlayers,
            HostId = HostId,
            Players = Players.Select(p => new Player { Id = p.Id }).ToList(),
            Data = Data.Where(p => p.Value.Visibility != DataObject.VisibilityOptions.Private || viewerId == HostId)
                .ToDictionary(p => p.Key, p => new DataObject(p.Value.Visibility, p.Value.Value))
        };
    }

    public class Player
    {
        public string Id { get; internal set; }
    }

    public class DataObject
    {
        public enum VisibilityOptions { Public, Member, Private }

        public VisibilityOptions Visibility { get; }
        public string Value { get; }

        public DataObject(VisibilityOptions visibility, string value = null)
        {
            Visibility = visibility;
            Value = value;
        }
    }

    /// <summary>The reply type of a lobby query; the scripts only declare a field of it.</summary>
    public class QueryResponse { }
}
