/*
 * Drives the character selection screen. On enable it shows the current character's stats and
 * energy, builds one scrollable card per character, previews the current character with its saved
 * skin and scrolls the list to that card. Clicking a card makes that character the preview, and
 * the skin selector steps through its skins. The select button and lock image follow whether the
 * previewed skin is owned and already active. Only OnSelectButtonClicked writes the choice back to
 * player prefs and GameManager. temporarySelectedCharacter and selectedSkinIndex are the shared
 * state that every preview, upgrade and select step reads.
 */
using Nakama.TinyJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
public class CharacterUIController : MonoBehaviour
{
    [SerializeField] private GameObject mainMenu;
    [SerializeField] private NetworkMainMenuUiController networkMainMenuUiController;

    [SerializeField] private SkeletonMecanim avatar;

    [Header("-= Stats =-")]
    [SerializeField] private TMP_Text speed;
    [SerializeField] private TMP_Text armor;
    [SerializeField] private TMP_Text punchAmount;
    [SerializeField] private TMP_Text characterName;

    [SerializeField] private Slider speedSlider;
    [SerializeField] private Slider speedUpdateSlider;

    [SerializeField] private Slider armorSlider;
    [SerializeField] private Slider armorUpdateSlider;

    [SerializeField] private Slider punchSlider;
    [SerializeField] private Slider punchUpdateSlider;

    [SerializeField] private EnergyProgressBar energyProgressBar;
    [SerializeField] private MainMenuUIController mainMenuUIController;

    [Header("-= Character Selector =-")]
    [SerializeField] private CharacterOption characterOptionReference;
    [SerializeField] private Transform optionsContainer;
    [SerializeField] private ScrollRect scrollView;
    [SerializeField] private SkeletonMecanim characterIconRenderer;
    [SerializeField] private Button characterSelectButton;


    [Header("-= Skin Selector =-")]
    [SerializeField] private SkinSelector skinSelector;
    [SerializeField] private TMP_Text skinNameText;
    [SerializeField] private SpriteRenderer skinLockedImage;

    [Header("-= Energy Panel =-")]
    [SerializeField] private EnergyPanel energyPanel;

    [Header("-= Upgrade =-")]
    [SerializeField] private UpgradePanel upgradePanel;
    [SerializeField] private UpgradePopUp upgradePopUp;




    /// <summary>
    /// The character being previewed; it differs from GameManager's current character until the
    /// select button commits it.
    /// </summary>
    private CreatCharacterScriptableObject temporarySelectedCharacter;
    private CharacterOption selectedOption;
    MoveScrollViewToItem moveScrollViewToItemScript;
    /// <summary>
    /// Index into temporarySelectedCharacter.skins of the previewed skin; LoadCharacterOptions
    /// resets it to 0 and the skin lookups overwrite it.
    /// </summary>
    int selectedSkinIndex = 0;



    [SerializeField] private AudioClip selectSfx;
    private List<CharacterOption> options;
    /// <summary>
    /// The call order matters. LoadCharacterOptions resets selectedSkinIndex and builds options.
    /// SelectCurrentCharacter then sets temporarySelectedCharacter and the saved skin index, and
    /// SetScrollView needs options to exist. The energy bar, upgrade panel and stats below read
    /// temporarySelectedCharacter, so they must come after SelectCurrentCharacter.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("OnEnable");
        TouchDeactivatorPanel.instance.Deactivate();
       

        InitDetailMenu(GameManager.instance.currentCharacter);
        LoadCharacterOptions();
        SelectCurrentCharacter();
        SetScrollView();
       

        // Set rebuilds the selector for the current character's skin count and resets its index to
        // 0, so SetIndex restores the saved skin index afterwards.
        skinSelector.Set(GameManager.instance.currentCharacter.skins.Length);
        skinSelector.SetIndex(selectedSkinIndex);
        // A skin step from the selector updates the preview, the selector dots and the select
        // button state for that skin.
        skinSelector.OnChanged += (int selectedIndex) =>
        {
            selectedSkinIndex = selectedIndex;
            SetSkin(selectedIndex);
            skinSelector.SetIndex(selectedIndex);
            CheckSelectButton();
        };
        this.energyProgressBar.character = temporarySelectedCharacter;

        this.energyProgressBar.isForCurrentCharacter = false;
        this.energyProgressBar.UpdateEnergyPanel();
        upgradePanel.UpdateUI(temporarySelectedCharacter);
        UpdateStats(temporarySelectedCharacter);
    }
    /// <summary>
    /// Shows the previewed skin on the icon, then decides the select button. If the player does not
    /// own that skin key, the button reads Select but is disabled and the lock image shows;
    /// otherwise it is enabled only when the previewed character or skin differs from what is
    /// active.
    /// </summary>
    private void CheckSelectButton()
    {
        Debug.Log("CheckSElect button methods2");
        var skins = GameManager.instance.playerPrefsManager.GetSkins(temporarySelectedCharacter.characterNickName);
        var currentSkin = temporarySelectedCharacter.skins[selectedSkinIndex].skinKey;
        characterIconRenderer.initialSkinName = currentSkin;
        characterIconRenderer.Initialize(true);

        if (!skins.Contains(currentSkin))
        {

            characterSelectButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Select";
            characterSelectButton.interactable = false;

            skinLockedImage.gameObject.SetActive(true);
            return;
        }

        skinLockedImage.gameObject.SetActive(false);
        // The stored active skin key lets a matching skin on the current character count as
        // already chosen. For example, previewing the current character with its active skin gives
        // Selected and a disabled button.
        var activeSkin = GameManager.instance.playerPrefsManager.GetActiveSkin(temporarySelectedCharacter.characterNickName);


        // Determine the current state based on whether the skins are different
        var areSkinsDifferent = GameManager.instance.currentCharacter != temporarySelectedCharacter || GameManager.instance.currentCharacter.skins[selectedSkinIndex].skinKey != activeSkin;

        // Update the button text based on the state
        if (areSkinsDifferent)
        {
            characterSelectButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Select";
        }
        else
        {
            characterSelectButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Selected";
        }

        // Enable or disable the Select button based on whether they are different
        characterSelectButton.interactable = areSkinsDifferent;
    }
    /// <summary>
    /// Returns the index of the stored active skin within temporarySelectedCharacter's skins, so it
    /// must run after the temporary character has been switched; with no match it returns the
    /// current selectedSkinIndex unchanged.
    /// </summary>
    private int FindCurrentCharacterActiveSkinIndex(CharacterName characterNickName)
    {
        var activeSkin = GameManager.instance.playerPrefsManager.GetActiveSkin(characterNickName);
        for (int i = 0; i < temporarySelectedCharacter.skins.Length; i++)
        {
            var skin = temporarySelectedCharacter.skins[i];
            if (skin.skinKey == activeSkin)
                return i;
        }
        return this.selectedSkinIndex;
    }

    /// <summary>
    /// Shows the skin at selectedIndex of the previewed character on the icon renderer and keeps
    /// the selector dots and skin name label in step with it.
    /// </summary>
    private void SetSkin(int selectedIndex)
    {
        var skin = this.temporarySelectedCharacter.skins[selectedIndex];

        if (skin != null)
        {
            characterIconRenderer.initialSkinName = skin.skinKey;
            characterIconRenderer.Initialize(true);
        }


        skinSelector.SetIndex(selectedIndex);
        skinNameText.text = skin.skinName;
    }
    /// <summary>
    /// Finds the card for GameManager's current character, raises its card notification and has
    /// MoveScrollViewToItem start on that card; it relies on LoadCharacterOptions having filled
    /// options.
    /// </summary>
    private void SetScrollView()
    {
        moveScrollViewToItemScript = scrollView.GetComponent<MoveScrollViewToItem>();

        selectedOption = options.FirstOrDefault(c => c.character == GameManager.instance.currentCharacter.characterNickName);
        // The key is CHARACTER|CARD| followed by the character enum name, the same form the card
        // click handler pops.
        NotificationManager.instance.Pop("CHARACTER|CARD|" + selectedOption.character.ToString());

        moveScrollViewToItemScript.Init(selectedOption.gameObject);

    }

    /// <summary>
    /// Refreshes stats and the energy bar for the given character and hands it to the energy panel,
    /// which reads selectedCharacter when it opens.
    /// </summary>
    private void InitDetailMenu(CreatCharacterScriptableObject character)
    {
        UpdateStats(character);
        UpdateEnergyProgressBar(character);
        energyPanel.selectedCharacter = character;
       
    }
    private void UpdateEnergyProgressBar(CreatCharacterScriptableObject character)
    {
        this.energyProgressBar.character = character;

        this.energyProgressBar.isForCurrentCharacter = false;
        this.energyProgressBar.UpdateEnergyPanel();
    }
    /// <summary>
    /// Fills the speed and punch sliders from the stored level using fixed linear formulas. The
    /// update sliders show the values for the next level, or for level 1 when no next level entry
    /// exists.
    /// </summary>
    private void UpdateStats(CreatCharacterScriptableObject currentCharacter)
    {


        var intLevel = GameManager.instance.playerPrefsManager.GetCharacterLevel(currentCharacter.characterNickName);
        var characterCurrentLevel = currentCharacter.Levels.FirstOrDefault(c => c.level == intLevel);

        var characterNextLevel = currentCharacter.Levels.FirstOrDefault(c => c.level == intLevel + 1);
        float level = characterNextLevel != null ? characterNextLevel.level : 1;

        // Example: stored level 3 gives speed 9*3-1 = 26, and a level-4 entry gives an update
        // value of 35; the label shows the slider's value, here 26/100.
        var speedValue = 9 * intLevel - 1;
        speedSlider.value = speedValue;
        speedSlider.maxValue = 100f;


        speedUpdateSlider.value = (9 * level - 1);

        speedUpdateSlider.maxValue = 100f;
        speed.text = speedSlider.value.ToString() + "/100";




        // Same shape for punch: level 3 gives 7*3+10 = 31, and level 4 gives 38.
        var punchValue = 7 * intLevel + 10;
        punchSlider.value = punchValue;
        punchSlider.maxValue = 100f;
        punchUpdateSlider.value = (7 * level + 10);
        punchUpdateSlider.maxValue = 100f;


        punchAmount.text = punchSlider.value.ToString() + "/100";
        characterName.text = currentCharacter.characterName.ToUpper();

    }

    public void SelectCharacter()
    {


    }

    /// <summary>
    /// Closes any open upgrade pop-up and reopens it with the level data one above the previewed
    /// character's stored level, looked up in allCharactersData.
    /// </summary>
    public void OpenUpgradePanel()
    {
        this.upgradePopUp.Close();
        var intLevel = GameManager.instance.playerPrefsManager.GetCharacterLevel(this.temporarySelectedCharacter.characterNickName);

        // FirstOrDefault on Levels yields null when no level intLevel+1 exists, and that value is
        // passed to Show as is.
        var upgradeData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c == this.temporarySelectedCharacter).Levels.FirstOrDefault(c => c.level == intLevel + 1);

        this.upgradePopUp.Show(this, this.temporarySelectedCharacter, upgradeData, intLevel);

    }
    /// <summary>
    /// After UpgradeCharacter, the stats, upgrade panel and currency display are refreshed so they
    /// reflect the new level and the spent currency.
    /// </summary>
    public void Upgrade()
    {
        GameManager.instance.upgradeManager.UpgradeCharacter(temporarySelectedCharacter);
        UpdateStats(temporarySelectedCharacter);
        upgradePanel.UpdateUI(temporarySelectedCharacter);
        this.mainMenuUIController.UpdateCurrency();
    }
    /// <summary>
    /// Destroys any cards from a previous enable and instantiates one per entry in
    /// allCharactersData. A card is marked locked when no unlocked-character record matches its
    /// name, ignoring case.
    /// </summary>
    public void LoadCharacterOptions()
    {
        // Reset here so SelectCurrentCharacter keeps the first skin when the saved skin is not
        // found.
        selectedSkinIndex = 0;
        if (options != null)
        {
            for (int i = 0; i < options.Count; i++)
            {
                Destroy(options[i].gameObject);
            }
        }

        options = new List<CharacterOption>();

        var allCharacters = GameManager.instance.allCharactersData.characters;
        var unlockedCharacters = GameManager.instance.playerPrefsManager.GetCharacters();

        for (int i = 0; i < allCharacters.Length; i++)
        {



            var clone = Instantiate(characterOptionReference, optionsContainer);
            clone.name = "Option_" + allCharacters[i].characterNickName.ToString().ToUpper();

            // The card forwards its drags to this scroll view, so the reference must be set before
            // the card's Start runs.
            clone.GetComponent<CharacterSelectorScrollItem>().scrollRect = scrollView;
            clone.character = allCharacters[i].characterNickName;


            var unlockedCharacter = unlockedCharacters.FirstOrDefault(c => c.character.ToLower() == clone.character.ToString().ToLower());

            clone.isLocked = (unlockedCharacter == null);

            // Card click handler. SelectTemporaryCharacter runs first because the skin index
            // lookup reads temporarySelectedCharacter. skinSelector.Set resets its index to 0, so
            // SetIndex must follow it.
            clone.OnSelect += (CharacterName character) =>
            {

                SelectTemporaryCharacter(character);

                MoveScrollToCertainOption(clone.gameObject);
                selectedSkinIndex = FindCurrentCharacterActiveSkinIndex(character);
                SetSkin(selectedSkinIndex);

                skinSelector.Set(temporarySelectedCharacter.skins.Length);
                skinSelector.SetIndex(selectedSkinIndex);

                NotificationManager.instance.Pop("CHARACTER|CARD|" + character.ToString());
                CheckSelectButton();
            };

            options.Add(clone);


            

            clone.Render(allCharacters[i].characterNickName);


        }
    }
    /// <summary>
    /// Scrolls to the clicked card and marks it selected when it is not already the stored
    /// selectedOption.
    /// </summary>
    private void MoveScrollToCertainOption(GameObject option)
    {
        if (option.gameObject != this.selectedOption)
        {
            moveScrollViewToItemScript.MoveToItem(option);
            this.selectedOption = option.GetComponent<CharacterOption>();
            this.selectedOption.Select();
        }
    }
    /// <summary>
    /// Previews GameManager's current character with its stored active skin. No stored key uses the
    /// skin named ch-0, and an unknown key uses the character's skinName. A known key also sets
    /// selectedSkinIndex; otherwise the index stays as already set, which is 0 after
    /// LoadCharacterOptions.
    /// </summary>
    private void SelectCurrentCharacter()
    {
        Debug.Log("Select current Character");
        var skin = GameManager.instance.playerPrefsManager.GetActiveSkin(GameManager.instance.currentCharacter.characterNickName);
        CharacterSkin activeSkin=null;
        if (string.IsNullOrEmpty(skin))
        {
            characterIconRenderer.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
            characterIconRenderer.initialSkinName = "ch-0";
            characterIconRenderer.Initialize(true);
            
        }

        else
        {
            activeSkin = GameManager.instance.currentCharacter.skins.FirstOrDefault(c => c.skinKey == skin);
            if (activeSkin != null)
            {
                characterIconRenderer.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
                characterIconRenderer.initialSkinName = activeSkin.skinKey;
                characterIconRenderer.Initialize(true);

                
            }
            else
            {
                characterIconRenderer.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
                characterIconRenderer.initialSkinName = GameManager.instance.currentCharacter.skinName;
                characterIconRenderer.Initialize(true);
            }
        }
        temporarySelectedCharacter = GameManager.instance.currentCharacter;
        if (activeSkin != null) { 
        this.selectedSkinIndex = temporarySelectedCharacter.skins.ToList().IndexOf(activeSkin);
        }
        SetSkin(this.selectedSkinIndex);
        CheckSelectButton();
    }

    /// <summary>
    /// Makes the clicked character the preview: swaps the icon's skeleton data, stores it as
    /// temporarySelectedCharacter and refreshes stats, energy and upgrade panels. The button state
    /// set here is overridden by CheckSelectButton in the card click handler.
    /// </summary>
    public void SelectTemporaryCharacter(CharacterName character)
    {
        var selectedCharacter = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == character);


        characterIconRenderer.skeletonDataAsset = selectedCharacter.characterAsset;
        characterIconRenderer.Initialize(true);
        temporarySelectedCharacter = selectedCharacter;

        bool isAlreadySelected = GameManager.instance.currentCharacter.characterNickName == selectedCharacter.characterNickName;
        characterSelectButton.interactable = !isAlreadySelected;
        InitDetailMenu(temporarySelectedCharacter);

        upgradePanel.UpdateUI(temporarySelectedCharacter);
        UpdateEnergyProgressBar(temporarySelectedCharacter);
    }
    /// <summary>
    /// Commits the preview. It stores the character and its skin key in player prefs and mirrors
    /// the skin details, character and skin key into GameManager. It then rechecks the button,
    /// which now reads Selected because preview and current match.
    /// </summary>
    void SelectPermanentCharacter()
    {
        Debug.Log("temporarySelectedCharacter is: "+ temporarySelectedCharacter.skinName);
        GameManager.instance.playerPrefsManager.SetActiveCharacter(temporarySelectedCharacter.characterNickName);
        GameManager.instance.playerPrefsManager.SetActiveSkin(temporarySelectedCharacter.characterNickName, temporarySelectedCharacter.skins[selectedSkinIndex].skinKey);
        GameManager.instance.playerSkinDetails = new CharacterSkinViewModel() { skinName = temporarySelectedCharacter.skins[this.selectedSkinIndex].skinName, mainSkinKey = temporarySelectedCharacter.skins[this.selectedSkinIndex].skinKey, alternativeSkinKey = temporarySelectedCharacter.skins[this.selectedSkinIndex].alternativeSkinKey };

          GameManager.instance.currentCharacter = temporarySelectedCharacter;
        GameManager.instance.currentSkinKey = GameManager.instance.currentCharacter.skins[this.selectedSkinIndex].skinKey;

        CheckSelectButton();
    }

    /// <summary>
    /// Plays the select sound, commits the preview, then refreshes the network canvas and the main
    /// menu energy display.
    /// </summary>
    public void OnSelectButtonClicked()
    {
        AudioController.instance.PlaySfx(this.selectSfx);
        SelectPermanentCharacter();
        this.networkMainMenuUiController.SetNetworkCanvas();
        this.mainMenuUIController.UpdateEnergyUI();
    }

    /// <summary>
    /// Stops scroll inertia and asks the network menu controller to reload the main menu UI when
    /// the screen closes.
    /// </summary>
    private void OnDisable()
    {
        scrollView.StopMovement();
        this.networkMainMenuUiController.ReloadMainMenuUI();

    }

    /// <summary>
    /// Opens the energy panel, which starts from the character handed over by InitDetailMenu.
    /// </summary>
    public void OnSelectEnergyPanel()
    {
        this.energyPanel.Open();
    }
}
