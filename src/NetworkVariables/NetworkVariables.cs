/*
 * Network-serializable wrappers around a 32-byte fixed string. NetworkString reads and writes its
 * text through NetworkSerialize and converts implicitly to and from string, so it can stand where
 * a string is expected. NetworkGameObject stores the same kind of text but exposes it only through
 * ToString.
 */
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;

namespace NetworkVariables
{
    public struct NetworkString: INetworkSerializable
    {
        private FixedString32Bytes info;

        public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
        {
            serializer.SerializeValue(ref info);
        }
        
        public override string ToString()
        {
            return info.ToString();
        }

        public static implicit operator string(NetworkString s) => s.ToString();
        public static implicit operator NetworkString(string s) => new NetworkString{info = new FixedString32Bytes(s)};
    }

    public struct NetworkGameObject : INetworkSerializable
    {
        private FixedString32Bytes info;
        
        public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
        {
            serializer.SerializeValue(ref info);
        }
        
        public override string ToString()
        {
            return info.ToString();
        }
    }
}
