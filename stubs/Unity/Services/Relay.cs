// Stand-in for Unity Relay (Unity.Services.Relay and .Models): allocations and join codes live in
// memory in this process. CreateAllocationAsync makes an allocation (its id, key and connection
// data, and the relay server's endpoint, which here is loopback: there is no relay server, the
// players of this process meet through the Netcode stand-in); GetJoinCodeAsync gives it a join
// code; JoinAllocationAsync joins by code and refuses a code it does not know (JoinCodeNotFound).
// Each answer comes on a later frame, as one over the network does, never in the frame that asked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity.Services.Relay.Models;

namespace Unity.Services.Relay
{
    public interface IRelayService
    {
        Task<Allocation> CreateAllocationAsync(int maxConnections);
        Task<string> GetJoinCodeAsync(Guid allocationId);
        Task<JoinAllocation> JoinAllocationAsync(string joinCode);
    }

    public static class RelayService
    {
        private static IRelayService s_Instance;

        public static IRelayService Instance => s_Instance ??= new InMemoryRelayService();
    }

    public enum RelayExceptionReason
    {
        InvalidRequest = 15001,
        AllocationNotFound = 15008,
        JoinCodeNotFound = 15009
    }

    public class RelayServiceException : Exception
    {
        public RelayExceptionReason Reason { get; }

        public RelayServiceException(RelayExceptionReason reason, string message) : base(message) { Reason = reason; }
    }

    internal sealed class InMemoryRelayService : IRelayService
    {
        /// <summary>The characters of a Relay join code.</summary>
        private const string CodeCharacters = "6789BCDFGHJKLMNPQRTW";
        private const string ServerAddress = "127.0.0.1";
        private const int ServerPort = 7777;

        private readonly Dictionary<Guid, Allocation> m_Allocations = new Dictionary<Guid, Allocation>();
        private readonly Dictionary<string, Guid> m_JoinCodes = new Dictionary<string, Guid>();
        private readonly Random m_Random = new Random();

        public async Task<Allocation> CreateAllocationAsync(int maxConnections)
        {
            await Task.Yield();
            if (maxConnections < 1)
                throw new RelayServiceException(RelayExceptionReason.InvalidRequest, "maxConnections must be at least 1.");
            Guid id = Guid.NewGuid();
            var allocation = new Allocation
            {
                AllocationId = id,
                AllocationIdBytes = id.ToByteArray(),
                Key = Bytes(64),
                ConnectionData = Bytes(16),
                RelayServer = new RelayServer(ServerAddress, ServerPort)
            };
            m_Allocations[id] = allocation;
            return allocation;
        }

        /// <summary>An allocation keeps one join code; asking again gives the same one.</summary>
        public async Task<string> GetJoinCodeAsync(Guid allocationId)
        {
            await Task.Yield();
            if (!m_Allocations.ContainsKey(allocationId))
                throw new RelayServiceException(RelayExceptionReason.AllocationNotFound, $"Allocation {allocationId} was not found.");
            string code = m_JoinCodes.FirstOrDefault(p => p.Value == allocationId).Key;
            if (code == null)
            {
                do code = new string(Enumerable.Range(0, 6).Select(_ => CodeCharacters[m_Random.Next(CodeCharacters.Length)]).ToArray());
                while (m_JoinCodes.ContainsKey(code));
                m_JoinCodes[code] = allocationId;
            }
            return code;
        }

        /// <summary>Join codes are case-insensitive. The joiner gets its own allocation on the host's relay server.</summary>
        public async Task<JoinAllocation> JoinAllocationAsync(string joinCode)
        {
            await Task.Yield();
            if (joinCode == null || !m_JoinCodes.TryGetValue(joinCode.ToUpperInvariant(), out Guid hostId))
                throw new RelayServiceException(RelayExceptionReason.JoinCodeNotFound, $"Join code {joinCode} was not found.");
            Allocation host = m_Allocations[hostId];
            Guid id = Guid.NewGuid();
            return new JoinAllocation
            {
                AllocationId = id,
                AllocationIdBytes = id.ToByteArray(),
                Key = Bytes(64),
                ConnectionData = Bytes(16),
                HostConnectionData = host.ConnectionData.ToArray(),
                RelayServer = new RelayServer(host.RelayServer.IpV4, host.RelayServer.Port)
            };
        }

        private byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            m_Random.NextBytes(bytes);
            return bytes;
        }
    }
}

namespace Unity.Services.Relay.Models
{
    public class RelayServer
    {
        public string IpV4 { get; }
        public int Port { get; }

        public RelayServer(string ipV4, int port)
        {
            IpV4 = ipV4;
            Port = port;
        }
    }

    public class Allocation
    {
        public Guid AllocationId { get; internal set; }
        public byte[] AllocationIdBytes { get; internal set; }
        public byte[] Key { get; internal set; }
        public byte[] ConnectionData { get; internal set; }
        public RelayServer RelayServer { get; internal set; }
    }

    public class JoinAllocation
    {
        public Guid AllocationId { get; internal set; }
        public byte[] AllocationIdBytes { get; internal set; }
        public byte[] Key { get; internal set; }
        public byte[] ConnectionData { get; internal set; }
        public byte[] HostConnectionData { get; internal set; }
        public RelayServer RelayServer { get; internal set; }
    }
}
