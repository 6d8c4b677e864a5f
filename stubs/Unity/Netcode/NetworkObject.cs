// Stand-in for Netcode for GameObjects (Unity.Netcode): NetworkObject and NetworkBehaviour, in one
// process. Spawning records the owner and calls OnNetworkSpawn on the object's NetworkBehaviours;
// despawning (also when a spawned object is destroyed, or the NetworkManager shuts down) calls
// OnNetworkDespawn. Roles and ownership are read live from NetworkManager.Singleton.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Netcode
{
    [DisallowMultipleComponent]
    public sealed class NetworkObject : MonoBehaviour
    {
        [NonSerialized] private bool m_IsSpawned;
        [NonSerialized] private ulong m_OwnerClientId;
        [NonSerialized] internal bool m_IsSceneObject;
        [NonSerialized] internal bool m_IsPlayerObject;
        [NonSerialized] internal bool m_DestroyWithScene;
        [NonSerialized] private NetworkBehaviour[] m_Behaviours = new NetworkBehaviour[0];
        [NonSerialized] private NetworkManager m_Manager;

        internal bool IsSpawned => m_IsSpawned;

        /// <summary>The owning client; the server (client 0) until spawned with another owner.</summary>
        internal ulong OwnerClientId => m_OwnerClientId;

        /// <summary>Spawns the object, owned by the server; only a listening server may spawn.</summary>
        public void Spawn(bool destroyWithScene = false) =>
            SpawnInternal(NetworkManager.ServerClientId, false, destroyWithScene, false);

        public void SpawnWithOwnership(ulong clientId, bool destroyWithScene = false) =>
            SpawnInternal(clientId, false, destroyWithScene, false);

        /// <summary>Spawns the object as the client's player object (ConnectedClients[clientId].PlayerObject).</summary>
        public void SpawnAsPlayerObject(ulong clientId, bool destroyWithScene = false) =>
            SpawnInternal(clientId, true, destroyWithScene, false);

        internal void SpawnInternal(ulong ownerClientId, bool playerObject, bool destroyWithScene, bool sceneObject)
        {
            NetworkManager manager = NetworkManager.Singleton;
            if (manager == null || !manager.IsListening)
                throw new InvalidOperationException("NetworkManager is not listening, start a server or host before spawning objects");
            if (!manager.IsServer)
                throw new InvalidOperationException("Only server can spawn NetworkObjects");
            if (m_IsSpawned)
                throw new InvalidOperationException("Object is already spawned");

            m_Manager = manager;
            m_IsSpawned = true;
            m_OwnerClientId = ownerClientId;
            m_IsPlayerObject = playerObject;
            m_IsSceneObject = sceneObject;
            m_DestroyWithScene = sceneObject || destroyWithScene;
            m_Behaviours = GetComponentsInChildren<NetworkBehaviour>(true)
                .Where(b => b.GetComponentInParent<NetworkObject>(true) == this).ToArray();
            manager.SpawnManager.m_Spawned.Add(this);
            if (playerObject && manager.m_Clients.TryGetValue(ownerClientId, out NetworkClient client))
                client.PlayerObject = this;

            foreach (NetworkBehaviour behaviour in m_Behaviours)
                behaviour.InternalOnNetworkSpawn();
        }

        /// <summary>Despawns the object (OnNetworkDespawn on its behaviours) and destroys it when asked.</summary>
        internal void DespawnInternal(bool destroy)
        {
            if (!m_IsSpawned) return;
            m_IsSpawned = false;
            m_Manager?.SpawnManager.m_Spawned.Remove(this);
            if (m_Manager != null && m_IsPlayerObject && m_Manager.m_Clients.TryGetValue(m_OwnerClientId, out NetworkClient client) && client.PlayerObject == (object)this)
                client.PlayerObject = null;
            m_Manager = null;

            foreach (NetworkBehaviour behaviour in m_Behaviours)
                behaviour.InternalOnNetworkDespawn();
            if (destroy) Destroy(gameObject);
        }

        private void OnDestroy() => DespawnInternal(false);
    }

    public abstract class NetworkBehaviour : MonoBehaviour
    {
        [NonSerialized] private NetworkObject m_NetworkObject;

        /// <summary>The NetworkManager this behaviour works with: the one of the process.</summary>
        public NetworkManager NetworkManager => NetworkManager.Singleton;

        /// <summary>The NetworkObject on this GameObject or its nearest parent that has one.</summary>
        internal NetworkObject NetworkObject
        {
            get
            {
                if (m_NetworkObject == null) m_NetworkObject = GetComponentInParent<NetworkObject>(true);
                return m_NetworkObject;
            }
        }

        public bool IsServer => NetworkManager != null && NetworkManager.IsServer;

        public bool IsClient => NetworkManager != null && NetworkManager.IsClient;

        /// <summary>
        /// The owner of the object; without a NetworkObject, or before spawning, that is the server
        /// (client 0).
        /// </summary>
        public ulong OwnerClientId => NetworkObject != null ? NetworkObject.OwnerClientId : NetworkManager.ServerClientId;

        /// <summary>Whether the local client owns the object, compared live with NetworkManager.LocalClientId.</summary>
        public bool IsOwner => NetworkManager != null && OwnerClientId == NetworkManager.LocalClientId;

        public virtual void OnNetworkSpawn() { }

        public virtual void OnNetworkDespawn() { }

        internal void InternalOnNetworkSpawn()
        {
            try { OnNetworkSpawn(); }
            catch (Exception e) { Debug.LogException(e, this); }
        }

        internal void InternalOnNetworkDespawn()
        {
            try { OnNetworkDespawn(); }
            catch (Exception e) { Debug.LogException(e, this); }
        }
    }
}
