/*
 * Prepares the main menu on start. It shows the name box only when no player name is saved. It
 * resolves the saved active character by a case-insensitive nickname match and sets the game's
 * current character and skin. It initializes the saved data and timers, reloads the menu UI and
 * creates daily quests when none are stored. The debug branch also switches saved data into debug
 * mode, unlocks everything when no character data exists and shows the arena selector, while the
 * other branch hides it. Awake publishes the static instance before any Start runs.
 */
#region System
using System.Linq;
#endregion System

#region UnityEngine
using UnityEngine;
#endregion UnityEngine
public class Initialization : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private string tutorialSceneName;
    [SerializeField] private GameObject arenaSelector;
    [SerializeField] private NameBox nameBox;
    #endregion Serialized Fields

    #region Public Fields
    /// <summary>
    /// Set in Awake, so whichever Initialization awakes last is the one stored.
    /// </summary>
    public static Initialization instance;
    public bool debugMode = true;
    #endregion Public Fields

    #region Private Fields
    private NetworkMainMenuUiController networkMainMenuUiController;
    #endregion Private Fields

    #region Unity Methods
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Passing true lets the search find the controller even while its object is inactive.
        networkMainMenuUiController = FindObjectOfType<NetworkMainMenuUiController>(true);
        string playerName = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, string.Empty);
        nameBox.gameObject.SetActive(string.IsNullOrEmpty(playerName)); 

        // Start resets the flag before it is read, so the inspector value does not pick the branch
        // below.
        debugMode = false;
        if (debugMode)
        {
            GameManager.instance.playerPrefsManager.SetDebugMode(true);

            var charactersData = GameManager.instance.playerPrefsManager.GetCharacters();
            // Unlocking happens only when no character data is stored, whether that comes back as
            // null or empty.
            if (charactersData == null || charactersData.Count == 0)
            {
                GameManager.instance.playerPrefsManager.UnlockAllCharactersAndSkins();
            }

            networkMainMenuUiController.SetNetworkMenuVisibility(true);

            string strActiveCharacter = GameManager.instance.playerPrefsManager.GetActiveCharacter();
            if (!string.IsNullOrEmpty(strActiveCharacter))
            {
                // Both the enum name and the saved string are lowercased, so the saved value
                // matches regardless of case.
                CreatCharacterScriptableObject activeCharacterKey = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName.ToString().ToLower() == strActiveCharacter.ToLower());
                if (activeCharacterKey != null)
                {
                    GameManager.instance.currentSkinKey = GameManager.instance.playerPrefsManager.GetActiveSkin(activeCharacterKey.characterNickName);
                    GameManager.instance.currentCharacter = activeCharacterKey;
                }

                // Unlike the other branch, this path does not call Init with the found character
                // before starting the timers.
                GameManager.instance.playerPrefsManager.InitTimers();
            }
            else
            {
                // With no active character saved, debug mode is switched off again and the saved
                // data is initialized with the default character.
                GameManager.instance.playerPrefsManager.SetDebugMode(false);
                GameManager.instance.playerPrefsManager.Init(GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == GameManager.instance.playerPrefsManager.defaultCharacter));
                GameManager.instance.playerPrefsManager.InitTimers();
            }

            // Runs after the current character and saved data are set, so the reloaded menu reads
            // them. Without true, this search covers active objects only.
            FindObjectOfType<NetworkMainMenuUiController>().ReloadMainMenuUI();
            arenaSelector.SetActive(true);
            
            // New quests are made only while PlayerPrefs has no "DailyMission" key, so quests
            // already stored survive a restart.
            if (!PlayerPrefs.HasKey("DailyMission")) 
            {
                DailyMissionUIController.CreateNewQuests();
            }
        }
        else
        {
            arenaSelector.SetActive(false);

            networkMainMenuUiController.SetNetworkMenuVisibility(true);

            string strActiveCharacter = GameManager.instance.playerPrefsManager.GetActiveCharacter();
            if (!string.IsNullOrEmpty(strActiveCharacter))
            {
                CreatCharacterScriptableObject activeCharacterKey = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName.ToString().ToLower() == strActiveCharacter.ToLower());
                if (activeCharacterKey != null)
                {
                    GameManager.instance.currentSkinKey = GameManager.instance.playerPrefsManager.GetActiveSkin(activeCharacterKey.characterNickName);
                    GameManager.instance.currentCharacter = activeCharacterKey;
                    // Init runs only when the saved name matches a character; an unmatched name
                    // skips it and only the timers start.
                    GameManager.instance.playerPrefsManager.Init(activeCharacterKey);
                }

                GameManager.instance.playerPrefsManager.InitTimers();
            }
            else
            {
                GameManager.instance.playerPrefsManager.Init(GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == GameManager.instance.playerPrefsManager.defaultCharacter));
                GameManager.instance.playerPrefsManager.InitTimers();
            }


            FindObjectOfType<NetworkMainMenuUiController>().ReloadMainMenuUI();

            if (!PlayerPrefs.HasKey("DailyMission"))
            {
                DailyMissionUIController.CreateNewQuests();
            }
        }
    } 
    #endregion Unity Methods
}
