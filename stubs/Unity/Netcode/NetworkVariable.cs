// Stand-in for Netcode for GameObjects (Unity.Netcode): NetworkVariable<T> and its permissions,
// the RPC attributes and parameter structs, and the INetworkSerializable contract. Everything runs
// in one process, so nothing is sent: a NetworkVariable is a value that raises OnValueChanged when
// it changes, an RPC is a plain method call, and serializing is a no-op.
using System;
using System.Collections.Generic;

namespace Unity.Netcode
{
    public enum NetworkVariableReadPermission
    {
        Everyone,
        Owner
    }

    public enum NetworkVariableWritePermission
    {
        Server,
        Owner
    }

    /// <summary>
    /// A synced value. Setting a different value raises OnValueChanged(previous, current) at once,
    /// on the writer, as Netcode does; setting an equal value does nothing. The value is copied by
    /// Instantiate like a serialized field; the subscribers are not.
    /// </summary>
    public class NetworkVariable<T>
    {
        public delegate void OnValueChangedDelegate(T previousValue, T newValue);

        [NonSerialized] public OnValueChangedDelegate OnValueChanged;

        private T m_InternalValue;
        private NetworkVariableReadPermission m_ReadPerm;
        private NetworkVariableWritePermission m_WritePerm;

        public NetworkVariable(T value = default,
            NetworkVariableReadPermission readPerm = NetworkVariableReadPermission.Everyone,
            NetworkVariableWritePermission writePerm = NetworkVariableWritePermission.Server)
        {
            m_InternalValue = value;
            m_ReadPerm = readPerm;
            m_WritePerm = writePerm;
        }

        public T Value
        {
            get => m_InternalValue;
            set
            {
                if (EqualityComparer<T>.Default.Equals(m_InternalValue, value)) return;
                T previous = m_InternalValue;
                m_InternalValue = value;
                OnValueChanged?.Invoke(previous, value);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    public struct ServerRpcParams { }

    public struct ClientRpcParams { }

    public interface IReaderWriter { }

    public interface INetworkSerializable
    {
        void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter;
    }

    /// <summary>Nothing crosses a wire in one process, so serializing a value leaves it as it is.</summary>
    public sealed class BufferSerializer<TReaderWriter> where TReaderWriter : IReaderWriter
    {
        public void SerializeValue<T>(ref T value) { }
    }
}
