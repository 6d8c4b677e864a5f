// Stand-in for Netcode for GameObjects (Unity.Netcode): NetworkManager, NetworkConfig, NetworkClient,
// NetworkTime, NetworkSpawnManager and NetworkSceneManager, in one process with no transport.
// StartHost/StartServer/StartClient set the roles; the host is client 0 and gets its player object;
// the in-scene NetworkObjects spawn when a host or server starts and when a network scene load
// completes; Shutdown despawns everything and destroys what was spawned at run time. A client has
// no host to reach in this process: it starts, never connects, and is disconnected when the
// transport's connect attempts run out.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        internal const ulong ServerClientId = 0;

        /// <summary>How long a client tries to connect: UnityTransport's default 60 attempts of 1 s.</summary>
        private const float k_ConnectTimeout = 60f;

        private static NetworkManager s_Singleton;

        public static NetworkManager Singleton => s_Singleton;

        public NetworkConfig NetworkConfig = new NetworkConfig();

        [field: NonSerialized] public event Action<ulong> OnClientConnectedCallback;
        [field: NonSerialized] public event Action<ulong> OnClientDisconnectCallback;

        [NonSerialized] internal readonly Dictionary<ulong, NetworkClient> m_Clients = new Dictionary<ulong, NetworkClient>();
        [NonSerialized] private NetworkSpawnManager m_SpawnManager;
        [NonSerialized] private NetworkSceneManager m_SceneManager;
        [NonSerialized] private bool m_ShuttingDown;
        [NonSerialized] private double m_StartTime;
        [NonSerialized] private double m_ConnectDeadline;

        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsHost => IsServer && IsClient;
        public bool IsListening { get; private set; }
        public bool IsConnectedClient { get; private set; }
        public ulong LocalClientId { get; private set; }

        public NetworkSpawnManager SpawnManager => m_SpawnManager ??= new NetworkSpawnManager(this);

        public NetworkSceneManager SceneManager => m_SceneManager ??= new NetworkSceneManager(this);

        /// <summary>Time since the network started.</summary>
        public NetworkTime LocalTime => new NetworkTime(IsListening ? Time.unscaledTimeAsDouble - m_StartTime : 0);

        /// <summary>The connected clients by id; only the server may read them.</summary>
        public IReadOnlyDictionary<ulong, NetworkClient> ConnectedClients
        {
            get { RequireServer(nameof(ConnectedClients)); return m_Clients; }
        }

        public IReadOnlyList<NetworkClient> ConnectedClientsList
        {
            get { RequireServer(nameof(ConnectedClientsList)); return m_Clients.Values.ToList(); }
        }

        public IReadOnlyList<ulong> ConnectedClientsIds
        {
            get { RequireServer(nameof(ConnectedClientsIds)); return m_Clients.Keys.ToList(); }
        }

        private void RequireServer(string member)
        {
            if (!IsServer) throw new InvalidOperationException($"{member} should only be accessed on server.");
        }

        #region Lifecycle

        private void OnEnable()
        {
            // The manager outlives scene loads, and the first one enabled is the singleton.
            DontDestroyOnLoad(gameObject);
            if (s_Singleton == null) s_Singleton = this;
        }

        private void Update()
        {
            if (IsClient && !IsServer && !IsConnectedClient && !m_ShuttingDown && Time.unscaledTimeAsDouble >= m_ConnectDeadline)
            {
                Debug.LogWarning("[Netcode] Failed to connect to the server: no host is running in this process.");
                OnClientDisconnectCallback?.Invoke(LocalClientId);
                ShutdownInternal();
            }
        }

        private void LateUpdate()
        {
            if (m_ShuttingDown) ShutdownInternal();
        }

        private void OnDestroy()
        {
            ShutdownInternal();
            if (s_Singleton == (object)this) s_Singleton = null;
        }

        #endregion

        #region Start and shutdown

        /// <summary>Starts as server and as client 0; the host gets its player object and the in-scene objects spawn.</summary>
        public bool StartHost()
        {
            if (!CanStart("Host")) return false;
            Begin(true, true);
            IsConnectedClient = true;
            var client = new NetworkClient { ClientId = ServerClientId };
            m_Clients[ServerClientId] = client;

            GameObject prefab = NetworkConfig?.PlayerPrefab;
            if (prefab != null)
            {
                GameObject player = Instantiate(prefab);
                NetworkObject networkObject = player.GetComponent<NetworkObject>();
                if (networkObject != null) networkObject.SpawnAsPlayerObject(ServerClientId);
                else Debug.LogError("[Netcode] The player prefab has no NetworkObject.");
            }
            OnClientConnectedCallback?.Invoke(ServerClientId);
            SpawnManager.SpawnSceneObjects(null);
            return true;
        }

        /// <summary>Starts as a dedicated server: no local client; the in-scene objects spawn.</summary>
        public bool StartServer()
        {
            if (!CanStart("Server")) return false;
            Begin(true, false);
            SpawnManager.SpawnSceneObjects(null);
            return true;
        }

        /// <summary>
        /// Starts as a client. There is no host to reach in this process, so it never connects: after
        /// the transport's connect timeout it shuts down and raises OnClientDisconnectCallback.
        /// </summary>
        public bool StartClient()
        {
            if (!CanStart("Client")) return false;
            Begin(false, true);
            m_ConnectDeadline = Time.unscaledTimeAsDouble + k_ConnectTimeout;
            return true;
        }

        private bool CanStart(string role)
        {
            if (!IsListening && !m_ShuttingDown) return true;
            Debug.LogError($"[Netcode] Cannot start {role} while an instance is already running");
            return false;
        }

        private void Begin(bool server, bool client)
        {
            IsServer = server;
            IsClient = client;
            IsListening = true;
            LocalClientId = ServerClientId;
            m_StartTime = Time.unscaledTimeAsDouble;
        }

        /// <summary>Stops the roles at the end of the frame, as Netcode does.</summary>
        public void Shutdown()
        {
            if (IsServer || IsClient) m_ShuttingDown = true;
        }

        private void ShutdownInternal()
        {
            m_ShuttingDown = false;
            if (!IsListening && !IsServer && !IsClient) return;
            SceneManager.Cancel();
            foreach (NetworkObject networkObject in SpawnManager.m_Spawned.ToList())
                networkObject.DespawnInternal(!networkObject.m_IsSceneObject);
            m_Clients.Clear();
            IsServer = false;
            IsClient = false;
            IsListening = false;
            IsConnectedClient = false;
            LocalClientId = ServerClientId;
        }

        #endregion
    }

    public class NetworkConfig
    {
        /// <summary>Instantiated and spawned as the host's player object.</summary>
        public GameObject PlayerPrefab;
    }

    public class NetworkClient
    {
        public ulong ClientId;
        public NetworkObject PlayerObject;
    }

    public struct NetworkTime
    {
        private readonly double m_Time;

        internal NetworkTime(double time) { m_Time = time; }

        public double Time => m_Time;
    }

    public class NetworkSpawnManager
    {
        private readonly NetworkManager m_Manager;
        internal readonly List<NetworkObject> m_Spawned = new List<NetworkObject>();

        internal NetworkSpawnManager(NetworkManager manager) { m_Manager = manager; }

        /// <summary>The client's player object, or null; only the server may ask for other clients' ones.</summary>
        public NetworkObject GetPlayerNetworkObject(ulong clientId)
        {
            if (!m_Manager.IsServer && clientId != m_Manager.LocalClientId)
                throw new InvalidOperationException("Only the server can find player objects from other clients.");
            return m_Manager.m_Clients.TryGetValue(clientId, out NetworkClient client) ? client.PlayerObject : null;
        }

        public NetworkObject GetLocalPlayerObject() =>
            m_Manager.m_Clients.TryGetValue(m_Manager.LocalClientId, out NetworkClient client) ? client.PlayerObject : null;

        /// <summary>Spawns the active, unspawned NetworkObjects of the loaded scenes (or of one scene) as scene objects.</summary>
        internal void SpawnSceneObjects(Scene? scene)
        {
            foreach (NetworkObject networkObject in UnityEngine.Object.FindObjectsOfType<NetworkObject>())
                if (!networkObject.IsSpawned && (scene == null || networkObject.gameObject.scene == scene.Value))
                    networkObject.SpawnInternal(NetworkManager.ServerClientId, false, true, true);
        }
    }

    public class NetworkSceneManager
    {
        private readonly NetworkManager m_Manager;
        private string m_Loading;

        internal NetworkSceneManager(NetworkManager manager) { m_Manager = manager; }

        /// <summary>
        /// The server loads the scene through SceneManager; when it has loaded, its NetworkObjects
        /// spawn. In Single mode the spawned objects that are not destroyed with their scene are moved
        /// to DontDestroyOnLoad first, so they outlive the switch.
        /// </summary>
        public void LoadScene(string sceneName, LoadSceneMode loadSceneMode)
        {
            if (!m_Manager.IsServer)
            {
                Debug.LogError("[Netcode] Only the server can start a scene event.");
                return;
            }
            if (m_Loading != null)
            {
                Debug.LogError($"[Netcode] Scene {m_Loading} is still loading; {sceneName} was not loaded.");
                return;
            }
            if (Engine.SceneIndex(sceneName) < 0)
            {
                Debug.LogError($"[Netcode] Scene {sceneName} is not in the build; it was not loaded.");
                return;
            }
            if (loadSceneMode == LoadSceneMode.Single)
                foreach (NetworkObject networkObject in m_Manager.SpawnManager.m_Spawned)
                    if (!networkObject.m_DestroyWithScene && networkObject.transform.parent == null)
                        UnityEngine.Object.DontDestroyOnLoad(networkObject.gameObject);

            m_Loading = sceneName;
            UnitySceneManager.sceneLoaded += OnSceneLoaded;
            UnitySceneManager.LoadScene(sceneName, loadSceneMode);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != m_Loading) return;
            Cancel();
            if (m_Manager != null && m_Manager.IsListening && m_Manager.IsServer)
                m_Manager.SpawnManager.SpawnSceneObjects(scene);
        }

        internal void Cancel()
        {
            m_Loading = null;
            UnitySceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }
}
