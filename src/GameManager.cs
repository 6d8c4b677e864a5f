/*
 * Keeps one game-wide object that survives scene loads, collects its sibling controller
 * components, holds the current match, character and reward state, and restores the saved
 * character selection at startup. Awake makes the first instance the shared one and destroys any
 * later copy. Start depends on playerPrefsManager having been fetched in Awake. Item counts live
 * in player prefs as JSON and are read again on every access of itemInUse. Update toggles the
 * debug panel on F2 and runs a one-shot daily chest notification check.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    
    public enum MatchResultEnum
    {
        Win, 
        Lose,
        Draw
    }
    public static GameManager instance;

    public bool pause;
    [HideInInspector] public bool elementalState = false;

    [HideInInspector] public MatchResultEnum matchResultState;

    [HideInInspector] public bool isPowerUp;
    [HideInInspector]
    public bool isBotGame;

    [HideInInspector] public PoolManager poolManager;
    [HideInInspector] public CurrencyController currencyController;
    [HideInInspector] public LevelUpController levelUpController;
    [HideInInspector] public RewardController rewardController;
    [HideInInspector] public UpgradeManager upgradeManager;
    [HideInInspector] public TimerManager timerManager;
    [HideInInspector] public QuestsEvent questsEvent;
    [HideInInspector] public EnegryManager energyManager;
    [HideInInspector] public PlayerPrefsManager playerPrefsManager;
    [HideInInspector] public SeasonManager seasonManager;


    [HideInInspector] public TrophyRoadArenaScriptableObject currentArena;
    public CreatCharacterScriptableObject currentCharacter;
    public CreatCharacterScriptableObject opponentCharacter;

    public string currentSkinKey;

    public TrophyRoadScriptableObject allArenasData;
    public CharactersScriptableObject allCharactersData;

    public AIPresetsScriptableObject aIPresets;
    internal bool CheckDailyChestNotification = false;


    private ItemInUse _itemInUse;
    /// <summary>
    /// Each get parses the stored JSON again and falls back to shield and goalBlocker of -1 when
    /// nothing is saved, so -1 means the item is not owned. Each set writes a fresh JSON copy. The
    /// getter returns a new struct, so changing a field of the result is not saved; callers assign
    /// a whole new ItemInUse, as ItemController does.
    /// </summary>
    [HideInInspector] public ItemInUse itemInUse
    {
        get => JsonUtility.FromJson<ItemInUse>(playerPrefsManager.GetStringData<string>(PlayerPrefsKeys.ItemInUseName.ToString(), JsonUtility.ToJson(new ItemInUse()
        {
            shield = -1,
            goalBlocker = -1
        }).ToString()));
        set => playerPrefsManager.SetData(PlayerPrefsKeys.ItemInUseName.ToString(), JsonUtility.ToJson(new ItemInUse()
        {
            shield = value.shield,
            goalBlocker = value.goalBlocker
        }));
    }

    public CharacterSkinViewModel playerSkinDetails;
    public CharacterSkinViewModel OpponentSkinDetails;

    [HideInInspector] public int _jumpCounterInOnGame = 0;

    [HideInInspector]
     public int xpReward;
     [HideInInspector]
    public int coinReward;
     [HideInInspector]
    public int trophyReward;
     [HideInInspector]
    public int lastXp;
     [HideInInspector]
    public string opponentName;

    [SerializeField] private GameObject audioController;

    [Serializable]
    public struct ItemInUse
    {
        public int shield;
        public int goalBlocker;
    }
    private void Awake()
    {
        // A duplicate destroys its whole GameObject, but the AudioController check below still
        // runs for it, because Destroy takes effect later.
        if (instance != null)
            Destroy(gameObject);
        else
        {
            poolManager = GetComponent<PoolManager>();
            currencyController = GetComponent<CurrencyController>();
            levelUpController = GetComponent<LevelUpController>();
            playerPrefsManager = GetComponent<PlayerPrefsManager>();
            rewardController = GetComponent<RewardController>();
            upgradeManager = GetComponent<UpgradeManager>();
            questsEvent = GetComponent<QuestsEvent>();
            energyManager = GetComponent<EnegryManager>();
            seasonManager = GetComponent<SeasonManager>();
            timerManager = GetComponent<TimerManager>();

            instance = this;
            DontDestroyOnLoad(this);
        }

        // The audio prefab is spawned only when no AudioController is found, so returning to this
        // scene does not stack copies.
        if (!FindObjectOfType<AudioController>())
        {
            Instantiate(audioController);
        }

        

    }

    private void Start()
    {
        // In a debug build every Start unlocks all characters and skins before the active
        // character is read.
        if (Debug.isDebugBuild) DebugMode();

        // A stored nickname is matched without regard to case. When nothing matches,
        // currentCharacter and currentSkinKey keep their Inspector values. With no stored name,
        // prefs are set up from the character whose nickname equals
        // playerPrefsManager.defaultCharacter.
        string currentChar = playerPrefsManager.GetActiveCharacter();
        if (!string.IsNullOrEmpty(currentChar)) 
        {
            CreatCharacterScriptableObject character = allCharactersData.characters.FirstOrDefault(c => c.characterNickName.ToString().ToLower() ==  currentChar.ToLower());
            if (character != null)
            {
                currentSkinKey = playerPrefsManager.GetActiveSkin(character.characterNickName);
                currentCharacter = character;
            }
        }
        else
            playerPrefsManager.Init(allCharactersData.characters.FirstOrDefault(c => c.characterNickName == instance.playerPrefsManager.defaultCharacter));

        // On a first launch with zero games recorded, Games and Wins are both set to 1.
        if(instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Games, 0) == 0)
        {
            instance.playerPrefsManager.SetData(PlayerPrefsKeys.Games, 1);
            instance.playerPrefsManager.SetData(PlayerPrefsKeys.Wins, 1);
        }
    }

    private void DebugMode()
    {
        instance.playerPrefsManager.UnlockAllCharactersAndSkins();
    }
    public Character GetPlayerInGame()
    {
        return FindObjectOfType<PlayerNetworkLocalSync>().GetComponentInChildren<Character>();
    }
    /// <summary>
    /// Returns null when any part of the lookup throws, for example when no character has the
    /// nickname and the skin search then runs on null.
    /// </summary>
    public CharacterSkinViewModel GetSkinDetails(CharacterName nickName, string skin)
    {
        try
        {
            var skinData = allCharactersData.characters.FirstOrDefault(c => c.characterNickName == nickName).skins.FirstOrDefault(c => c.skinKey == skin);
            return new CharacterSkinViewModel()
            {
                skinName = skinData.skinName,
                mainSkinKey = skinData.skinKey,
                alternativeSkinKey = skinData.alternativeSkinKey
            };
        }
        catch
        {
            Debug.Log("Catch works");
            return null;
        }
    }
    public void ResetLvl()
    {
        // Loads the scene after the active one in build order, so from index 2 it loads index 3.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F2))
        {
            // The true argument lets FindObjectOfType return an inactive panel, so F2 can show it
            // as well as hide it.
            DebugPanel debugPanel = FindObjectOfType<DebugPanel>(true);
            if (debugPanel != null)
            {
                debugPanel.gameObject.SetActive(!debugPanel.gameObject.activeSelf);
            }
        }
        // Checked on the first Update after the menu's NotificationHelper starts, and only when the
        // stored last result is "W".
        if (CheckDailyChestNotification)
        {
            var lastResult = playerPrefsManager.GetStringData(PlayerPrefsKeys.LastResult, "");
            if (lastResult == "W")
            {
                if (NotificationHelper.instance.CheckDailyChestNotification())
                {
                    NotificationManager.instance.Push(new Notification("DAILYCHEST"));
                }
            }

            // The flag is cleared whether or not a notification was pushed, so each request is
            // checked only once.
            CheckDailyChestNotification = false;
        }
    }
}
