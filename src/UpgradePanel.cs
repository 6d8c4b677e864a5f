/*
 * Refreshes a character's level panel from saved data: the current level, the card progress toward
 * the next level and the upgrade hints. The matching character asset's level list is searched for
 * level + 1. If none exists, the panel shows max level and hides the slider. Otherwise the
 * slider's maximum is the next level's card requirement. The arrow, filler, animator flag and
 * light effect switch to the available look once the saved card count reaches that requirement.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

    public class UpgradePanel : MonoBehaviour
{
  [SerializeField] private TMP_Text levelText;
  
  [SerializeField] private Slider cardSlider;
  [SerializeField] private TMP_Text sliderText;
  
  [Space]
  [SerializeField] private Image arrow;
  [SerializeField] private Image filler;
  
  [SerializeField] private Sprite arrow_levelUpAvailable;
  [SerializeField] private Sprite arrow_levelUpNotAvailable;
  [SerializeField] private Sprite filler_levelUpAvailable;
  [SerializeField] private Sprite filler_levelUpNotAvailable;
  
  [Space]
  [SerializeField] private Image card;
  [SerializeField] private Animator iconAnimator;
  [SerializeField] private GameObject lightEffect;

  public void UpdateUI(CreatCharacterScriptableObject character)
  {
    //make ui with level, card count, card max count
    int intLevel = GameManager.instance.playerPrefsManager.GetCharacterLevel(character.characterNickName);

    var data = GameManager.instance.allCharactersData.characters.FirstOrDefault(
      c => c.characterNickName == character.characterNickName);
    
    CreatCharacterUpdateData currentLevelConfig = data.Levels.FirstOrDefault(c => c.level == intLevel);
    // Max level is detected by the absence of a config for level + 1, not by a stored cap.
    int intNextLevel = intLevel + 1;
    CreatCharacterUpdateData nextLevelConfig = data.Levels.FirstOrDefault(c => c.level == intNextLevel);

    levelText.text = $"LEVEL {intLevel}";
    if (nextLevelConfig == null)
    {
      // max level
      iconAnimator.SetBool("CanUpgrade", false);
      lightEffect.SetActive(false);
      arrow.sprite = arrow_levelUpNotAvailable;
      filler.sprite = filler_levelUpNotAvailable;
      cardSlider.gameObject.SetActive(false);
      cardSlider.value = 0 ;
      sliderText.text = "MAX LEVEL";
      card.sprite = data.cardImage;
      return;
    }
    
    cardSlider.gameObject.SetActive(true);
    cardSlider.maxValue = nextLevelConfig.characterCardNeeded;
    int cardCount =  GameManager.instance.playerPrefsManager.GetCharacterCardData(character.characterNickName.ToString());
    // The slider is capped at its maximum while the text shows the real count; for example, 12
    // cards when 10 are needed shows a full bar and "12/10".
    if (cardCount >= cardSlider.maxValue)
    {
      cardSlider.value = cardSlider.maxValue;
      arrow.sprite = arrow_levelUpAvailable;
      filler.sprite = filler_levelUpAvailable;   
      iconAnimator.SetBool("CanUpgrade", true);
      lightEffect.SetActive(true);
    }
    else
    {
      lightEffect.SetActive(false);
      iconAnimator.SetBool("CanUpgrade", false);
      cardSlider.value = cardCount;
      arrow.sprite = arrow_levelUpNotAvailable;
      filler.sprite = filler_levelUpNotAvailable;
    }
    sliderText.text = $"{cardCount}/{cardSlider.maxValue}";
    card.sprite = data.cardImage;
  }
}
