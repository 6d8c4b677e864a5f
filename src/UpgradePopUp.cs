/*
 * Upgrade confirmation popup for one character. Show fills in the name, level, card progress and
 * coin cost from saved data. It records whether the card requirement is met (interactable) and
 * whether the coins are enough. It returns without opening when there is no next level or the next
 * level equals the current one. Upgrade acts on those recorded flags: with too few cards it does
 * nothing, with too few coins it shows the warning panel, and otherwise it hands off to the
 * controller and closes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopUp : MonoBehaviour
{
    [Header("-= Character =-")]
    [SerializeField]  private Image characterCard;
    [SerializeField]  private TMP_Text characterNameText;
    [SerializeField]  private TMP_Text levelText;
    [SerializeField] private string levelFormat = "Level {0}";
    
    [Header("-= Slider =-")]
    [SerializeField] private Slider levelUpSlider;
    [SerializeField] private TMP_Text sliderText;
    [SerializeField] private Image arrowImage;
    [SerializeField] private Image filler;
    [SerializeField] private Sprite onLevelUpAvailableFillerSprite;
    [SerializeField] private Sprite onLevelUpNotAvailableFilleSprite;
    [SerializeField] private Sprite onLevelUpAvailableArrowSprite;
    [SerializeField] private Sprite onLevelUpNotAvailableArrowSprite;

    [Header("-= Level Up Button =-")] 
    [SerializeField] private Image levelUpButton;
    [SerializeField] private TMP_Text levelUpButtonText;
    [SerializeField] private string levelUpButtonFormat = "Level {0} -> Level {1}\r\n<color={2}>{3} <sprite index=0></color>";
    [SerializeField] private Sprite levelUpButtonAvailableSprite;
    [SerializeField] private Sprite levelUpButtonNotAvailableSprite;
    [SerializeField] private Animator levelUpButtonMessageAnimator;
    [SerializeField] private GameObject notEnoughCoinsPanel;
    [SerializeField] private Button upgradeButton;

    private CharacterUIController controller;
    
    /// <summary>
    /// Both flags are set only in Show, so Upgrade acts on the data as it was read when the popup
    /// opened.
    /// </summary>
    private bool interactable;
    private bool hasEnoughCoins;
    private CreatCharacterScriptableObject character;

    public void Show(CharacterUIController controller, CreatCharacterScriptableObject character,
        CreatCharacterUpdateData nextLevel, int level)
    {
        // Returns when the next-level config is missing or matches the current level.
        if (nextLevel == null || nextLevel.level == level)
        {
            return;
        }

        this.controller = controller;
        this.character = character; 

        characterNameText.text = character.characterName.ToUpper(); 
        levelText.text = string.Format(levelFormat, level);  
        
        int cardNumber = GameManager.instance.playerPrefsManager.GetCharacterCardData(character.characterNickName.ToString());
        levelUpSlider.maxValue = nextLevel.characterCardNeeded; 
        levelUpSlider.value = cardNumber;
        sliderText.text = $"{cardNumber}/{ levelUpSlider.maxValue}";
     
        characterCard.sprite = character.cardImage;

        gameObject.SetActive(true);
        int playerCoin = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin);
        // Having enough coins affects only Upgrade; the button sprite depends on the card
        // requirement alone.
        hasEnoughCoins = playerCoin >= nextLevel.coinNeeded;
        interactable = cardNumber >= nextLevel.characterCardNeeded;
        // The button text is built here directly; for example, level 3 with a cost of 500 gives
        // "Level 3 To 4", a line break, then "500" followed by sprite 0.
        levelUpButtonText.text = "Level " + level + " To " + (level + 1) + "\n" + nextLevel.coinNeeded + "<sprite index=0>";
        filler.sprite = cardNumber >= nextLevel.characterCardNeeded ? onLevelUpAvailableFillerSprite : onLevelUpNotAvailableFilleSprite;
        arrowImage.sprite = cardNumber >= nextLevel.characterCardNeeded ? onLevelUpAvailableArrowSprite : onLevelUpNotAvailableArrowSprite;
        arrowImage.GetComponent<Animator>().SetBool("CanUpgrade", interactable);
        levelUpButton.sprite = interactable ? levelUpButtonAvailableSprite : levelUpButtonNotAvailableSprite;
    }

    public void Close()
    {
        // Hiding the coin warning here keeps it from showing again the next time the popup opens.
        notEnoughCoinsPanel.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Upgrade()
    {
        if (!interactable)
        {
            return;
        }
        if (!hasEnoughCoins)
        {
            notEnoughCoinsPanel.SetActive(true);
            return;
        }
        
        // Reached only when both checks pass; controller.Upgrade runs before Close.
        if (interactable)
        {
            controller.Upgrade();
            Close();
        }
    }
}
