// Stand-in for Netcode for GameObjects' Unity Transport (Unity.Netcode.Transports.UTP). Nothing is
// sent in one process: the transport keeps the relay data it is given and nothing else.
using UnityEngine;

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        private string m_RelayAddress;
        private ushort m_RelayPort;
        private byte[] m_AllocationId;
        private byte[] m_Key;
        private byte[] m_ConnectionData;
        private byte[] m_HostConnectionData;
        private bool m_IsSecure;

        public void SetHostRelayData(string ipAddress, ushort port, byte[] allocationId, byte[] key, byte[] connectionData, bool isSecure = false) =>
            SetClientRelayData(ipAddress, port, allocationId, key, connectionData, connectionData, isSecure);

        public void SetClientRelayData(string ipAddress, ushort port, byte[] allocationId, byte[] key, byte[] connectionData, byte[] hostConnectionData, bool isSecure = false)
        {
            m_RelayAddress = ipAddress;
            m_RelayPort = port;
            m_AllocationId = allocationId;
            m_Key = key;
            m_ConnectionData = connectionData;
            m_HostConnectionData = hostConnectionData;
            m_IsSecure = isSecure;
        }
    }
}
