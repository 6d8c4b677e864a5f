/*
 * Starts Netcode as a host, a client or a dedicated server, from launch arguments or from menu
 * buttons, and sets up or joins the relay first when it is enabled. It keeps a single instance and
 * shows itself only in the MainMenu scene. Each player's representer triggers CheckPlayerReadyUp
 * on the server as it spawns. That call decides when the match begins, and scenes are then loaded
 * through Netcode's scene manager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity.Netcode;
using UnityEngine.Events;

public class NetworkCanvasManager : MonoBehaviour
{
    public static NetworkCanvasManager Instance { get; private set; }

    private Button _hostButton;
    private Button _joinButton;
    private Button _leaveButton;
    private Button _serverButton;

    public string joinCode = "";
    public UnityEvent onReadyforGame = new();

    #region Scene Management

    /// <summary>
    /// The canvas hides itself outside MainMenu, so it keeps listening while disabled (OnDestroy
    /// stops it) and comes back in MainMenu; enabling again does not listen twice.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    #endregion

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            // A duplicate leaves the networking to the first instance.
            Destroy(gameObject);
            return;
        }

        // Every argument is checked, so a flag anywhere in the list triggers its mode during
        // Awake.
        var args = Environment.GetCommandLineArgs();
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "-launch-as-client")
            {
                StartJoining();
            }
            else if (args[i] == "-launch-as-server")
            {
                StartServer();
            }
        }
    }

    private void Start()
    {
        // Buttons are taken by their order in the child hierarchy, so index 3 goes unused,
        // reordering the children rewires the menu, and fewer than five buttons throws here.
        var buttons = GetComponentsInChildren<Button>();
        _hostButton = buttons[0];
        _hostButton.onClick.AddListener(async () => await StartHosting());
        _hostButton.gameObject.SetActive(false);

        _joinButton = buttons[1];
        _joinButton.onClick.AddListener(StartJoining);
        _leaveButton = buttons[2];
        _leaveButton.onClick.AddListener(StartLeaving);
        _leaveButton.gameObject.SetActive(false);

        _serverButton = buttons[4];
        _serverButton.onClick.AddListener(StartServer);
        _serverButton.gameObject.SetActive(false);
        _serverButton.gameObject.SetActive(false);
        _joinButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// dontCheck starts hosting, waits until the host runs and forces a bot game even with one
    /// client; otherwise the game only starts once more than one client is connected.
    /// </summary>
    public async void CheckPlayerReadyUp(bool dontCheck = false, bool checkMission = false)
    {
        if (dontCheck)
        {
            await StartHosting();
        }

        // The non-short-circuit | still means count > 1 or dontCheck; with one client and
        // dontCheck false nothing happens until a second player's representer spawns and calls
        // this again.
        if (NetworkManager.Singleton.ConnectedClientsList.Count > 1 | dontCheck)
        {
            // A forced start counts as a bot game, and the energy timer stops once a match is
            // launched.
            GameManager.instance.isBotGame = dontCheck;
            GameManager.instance.energyManager.StopTimer();
            StartMultiPlayerGameServerRpc("NewGame");
        }
    }

    private void StartServer()
    {
        NetworkManager.Singleton.StartServer();
    }

    private async Task StartHosting()
    {
        // The relay allocation must finish before StartHost so the transport uses the relay data.
        if (NetworkSingleton<RelayManager>.Instance.IsRelayEnabled)
        {
            await NetworkSingleton<RelayManager>.Instance.SetupRelay();
        }

        NetworkManager.Singleton.StartHost();
    }

    private async void StartJoining()
    {
        if (NetworkSingleton<RelayManager>.Instance.IsRelayEnabled)
        {
            // The relay join uses the current joinCode and must complete before StartClient.
            await NetworkSingleton<RelayManager>.Instance.JoinRelay(joinCode);
        }

        NetworkManager.Singleton.StartClient();
    }

    [ServerRpc]
    private void StartMultiPlayerGameServerRpc(string sceneName, ServerRpcParams rpcParams = default)
    {
        // LoadSceneMode.Single replaces the current scene, and connected clients follow the scene
        // the network scene manager loads.
        NetworkManager.Singleton.SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }

    private void StartLeaving()
    {
        // Leaving sends every connected player back to MainMenu through the same scene load.
        StartMultiPlayerGameServerRpc("MainMenu");
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Hides the canvas in every scene except MainMenu and shows it again on return there.
        gameObject.SetActive(scene.name == "MainMenu");
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public void StartPoint(bool check)
    {
        // The energy check is passed as the callback of the slider decrease on the main menu
        // controller.
        FindObjectOfType<MainMenuUIController>().DecreaseEnergySlider(() =>
            FindObjectOfType<NetworkMainMenuUiController>().CheckEnergy());
    }
}
