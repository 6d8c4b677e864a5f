/*
 * Runs the main menu. It gates matchmaking on the player's stored energy, picks the arena and
 * shows its platform art, and previews the current character's skin on a Spine skeleton. Start
 * begins the energy timer, then loads the arena, the map, the skin details, the player name and
 * the avatar in that order. Most data comes from GameManager and its PlayerPrefs manager. The menu
 * writes its choices back there, such as the current arena, the player's skin details and the
 * skins on the player and AI character assets.
 */
using System;
using System.Linq;
using Spine.Unity;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class NetworkMainMenuUiController : MonoBehaviour
{
    private Transform _lastChar;
    [SerializeField] private TMP_Text _userName;
    public TMP_InputField _userNameInput;
    [SerializeField] private SkeletonMecanim player;
    [SerializeField] private CreatCharacterScriptableObject _nyxScriptableObject;
    [SerializeField] private CreatAIScriptableCharacter _aiScriptableObject;
    private GameObject _networkManagerCanvas;
    private Initialization init;
    public GameObject searchingPanel;
    public GameObject energyPanel;
    [SerializeField] private Image bg;
    public SpriteRenderer platform;
    public GameObject lastPlatformStaff;

    [Header("TESTING")]
    public Dropdown mapSelector;
    /// <summary>
    /// A match search needs at least 5 energy and spends the match cost; with less, the energy panel is shown.
    /// </summary>
    public void CheckEnergy()
    {
        var energy = GameManager.instance.playerPrefsManager.GetEnergy(GameManager.instance
            .currentCharacter.characterNickName);
        // The entry threshold is a fixed 5; the amount taken is playEnergyCost from the energy
        // config.
        if (energy.energy >= 5)
        {
            GameManager.instance.energyManager.DecreaseEnergy(energy, GameManager.instance.energyManager.energySystemConfig.playEnergyCost, false);
            searchingPanel.SetActive(true);
        }
        else
        {
            energyPanel.SetActive(true);
        }
    }
    public void SetArena()
    {
        var trophies = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0);
        // Takes the first arena whose range from minimumTrophy up to but not including
        // minimumTrophy + trophyRange holds the trophies; minimum 100 and range 200 covers 100 to
        // 299, and with no match currentArena becomes null.
        GameManager.instance.currentArena = GameManager.instance.allArenasData.arenas.FirstOrDefault(c =>
            trophies >= c.minimumTrophy && trophies < c.trophyRange + c.minimumTrophy);
    }

    public void ChangeMap()
    {
        // This replaces whatever SetArena chose, since Start runs SetArena and then ChangeMap
        // through ReloadMainMenuUI.
        GameManager.instance.currentArena = GameManager.instance.playerPrefsManager.GetCurrentArena();
        platform.sprite = GameManager.instance.currentArena.icon;
        
        
        init = GetComponent<Initialization>();
        if (init.debugMode)
        {
            // The dropdown text is matched against the Maps names ignoring case, and the result is
            // saved as the test map.
            var mapName = Enum.GetNames(typeof(Maps)).FirstOrDefault(c =>
                c.ToLower() == mapSelector.options[mapSelector.value].text.ToLower())!;
            GameManager.instance.playerPrefsManager.SaveTestMap(mapName);
        }
        if (lastPlatformStaff != null)
        {
            // The previous platform object is hidden before a new one comes from the pool, so only
            // one shows at a time.
            lastPlatformStaff.SetActive(false);
        }
        if (GameManager.instance.currentArena.platformStaff != null)
        {
            lastPlatformStaff = GameManager.instance.poolManager.CheckPool(GameManager.instance.currentArena.platformStaff);
            // It is parented three levels above the platform sprite, then its scale and local
            // position are reset so it sits at that parent's origin.
            lastPlatformStaff.transform.SetParent(platform.transform.parent.parent.parent);
            
            lastPlatformStaff.transform.localScale = Vector3.one;
            lastPlatformStaff.GetComponent<RectTransform>().localPosition = Vector3.zero;
            lastPlatformStaff.SetActive(true);
        }
        platform.sprite = GameManager.instance.currentArena.icon;
        // The arena's map is set to Camp after every change, whatever the arena or debug
        // selection.
        GameManager.instance.currentArena.map = Maps.Camp;
    }

    private void Start()
    {
        
        
        GameManager.instance.energyManager.StartTimer();
        SetArena();
        ReloadMainMenuUI();
        GetPlayerName();
        ChangeAvatarSkin("ch-0");
    }

    public void GetPlayerName()
    {
        _userName.text = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, "");
    }

    public void ReloadMainMenuUI() // read data for from playerPrefs to load main menu
    {
        SetNetworkCanvas();
        ChangeMap();
        CharacterSkinViewModel skinDetails = GameManager.instance.GetSkinDetails(GameManager.instance.currentCharacter.characterNickName, GameManager.instance.currentSkinKey);
        // A new view model is built from the looked-up details, so playerSkinDetails is a separate
        // instance.
        GameManager.instance.playerSkinDetails = new CharacterSkinViewModel()
        {
            skinName = skinDetails.skinName,
            mainSkinKey = skinDetails.mainSkinKey,
            alternativeSkinKey = skinDetails.alternativeSkinKey
        };
        ChangeAvatarSkin("ch-0"); //set avatar skin
    }

    public void SetNetworkCanvas()
    {
        if (_networkManagerCanvas == null) return;
    }

    public static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void ChooseCharacter(Transform characterButton)
    {
        _lastChar = characterButton;
    }

    public void SetNetworkMenuVisibility(bool value)
    {
    }
    
    public void SetUserNamePanel(bool value)
    {
        _userNameInput.transform.parent.gameObject.SetActive(value);
    }

    public void EnterTheName()
    {
        SetUserNamePanel(false);
        _userName.text = _userNameInput.text;
    }

    public void ChangeAvatarSkin(string skinName)
    {
        // Without a NetworkManager the preview stays as it is.
        if (NetworkManager.Singleton == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(skinName)) skinName = "ch-0";
        player.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
        // Initialize(true) rebuilds the skeleton from the newly assigned asset, so the skin below
        // is set on the current character's skeleton.
        player.Initialize(true);
        _nyxScriptableObject.skinName = skinName;
        player.initialSkinName = skinName;
        player.skeleton.SetSkin(skinName);
        // Both branches give "ch-1", so the AI asset gets that skin for any input.
        _aiScriptableObject.skinName = skinName == "ch-0" ? "ch-1" : "ch-1";
    }

    internal void OpenCanvas()
    {
        if (_networkManagerCanvas == null) return;
        _networkManagerCanvas.SetActive(true);
    }
    internal void CloseCanvas()
    {
        if (_networkManagerCanvas == null) return;
        _networkManagerCanvas.SetActive(false);
    }
    public void ChangeMenuBackGround(Sprite newBg)
    {
        bg.sprite = newBg;
    }
}
