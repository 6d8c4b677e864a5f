/*
 * Drives the main menu's level and XP bar, energy bar, daily mission bar, coin, gem and player
 * name displays. Start shows the name, subscribes to energy changes and starts the music, and
 * OnDestroy removes that same stored handler. Each enable resets the current character's weapon
 * level to 1 and refreshes mission progress. DecreaseEnergySlider only animates a 5-point energy
 * cost before its callback. The stored energy is read but never changed here.
 */
#region System
using System;
#endregion System

#region System.Collections
using System.Collections;
using System.Collections.Generic;
#endregion System.Collections

#region UnityEngine
using UnityEngine;
#endregion UnityEngine

#region UnityEngine.UI
using UnityEngine.UI;
using TMPro;
using System.Linq;
#endregion UnityEngine.UI
public class MainMenuUIController : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] Slider xpSlider, energySlider, missionSlider;
    [SerializeField] private Image energyIcon;
    [SerializeField] private Sprite energyIconEmpty, normalEnergyIcon;
    [SerializeField] TMP_Text lvlTxt, xpTxt, playerName, energyTxt, missionTxt, coin, gem;
    public Dropdown options;
    [SerializeField] GameObject missionLight;
    [SerializeField] AudioClip musicBg;
    #endregion Serialized Fields

    /// <summary>
    /// Kept so OnDestroy can unsubscribe the same delegate Start added.
    /// </summary>
    private EnegryManager.OnEnergyCheckedEventHandler energyChangedHandler;

    #region Unity Methods
    void Start()
    {
        UpdatePlayerName();
        GameManager.instance.energyManager.OnEnergyChanged += energyChangedHandler = (updatingList) =>
        {
            // Refreshes when at least one entry in the update list names the current character.
            if (updatingList.Count(c => c.characterName == GameManager.instance.currentCharacter.characterNickName) > 0)
                UpdateEnergyUI();
        };
        AudioController.instance.PlayMusicBg(musicBg, true);
    }

    private void OnDestroy()
    {
        // The handler added at Start goes with the menu, so a destroyed menu no longer refreshes.
        GameManager.instance.energyManager.OnEnergyChanged -= energyChangedHandler;
    }

    private void OnEnable()
    {
        // Runs on every enable, so the current character's weapon level is back at 1 whenever the
        // menu shows.
        GameManager.instance.currentCharacter.myWeapon.WeaponLevel = 1;

        MissionSetter();
    }
    void Awake()
    {
    }
    #endregion Unity Methods

    #region Misc Methods
    private void Init()
    {
    }
    public void LvlSetter(int amount, bool isAdding = false)
    {
        // With isAdding the amount is stored in lastXp before the level check, so XP reaching the
        // threshold levels up here; otherwise lastXp is checked and shown as it is.
        if (isAdding)
            GameManager.instance.lastXp += amount;
        // The level check runs before the saved level is read, so the text shows the level after
        // any level-up.
        GameManager.instance.levelUpController.CheckLvlUp();
        lvlTxt.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 1).ToString();
        int xp = GameManager.instance.lastXp;

        int fromLastToNextLvl = GameManager.instance.levelUpController.NeededXpToLvlUp(GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 0));

        if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 0) == 1)
        {
            fromLastToNextLvl = 50;
        }
        else
        {
            // Adds 10 and drops the last digit, giving the next multiple of 10 above the needed
            // XP. For example, 87 becomes 97 and then 90, and 80 becomes 90 and stays 90.
            var resultNum = fromLastToNextLvl + 10;
            var lastNumber = int.Parse(resultNum.ToString()[resultNum.ToString().Length - 1].ToString());
            fromLastToNextLvl = resultNum - lastNumber;
        }


        // XP at or over the threshold is shown as empty, e.g. xp 95 against 90 shows 0/90.
        if (xp >= fromLastToNextLvl)
        {
            xp = 0;
            xpSlider.value = 0;
        }


        xpTxt.text = xp + "/" + fromLastToNextLvl;
        xpSlider.value = (float)xp / (float)fromLastToNextLvl;
    }
    /// <summary>
    /// Finds the saved active character by a case-insensitive nickname match and shows nothing if
    /// none matches. The icon and fill colour change only when the slider has a fill rect: below 5
    /// energy they become the empty sprite and red, otherwise the normal sprite and white.
    /// </summary>
    public void UpdateEnergyUI()
    {
        string activeCharacterName = GameManager.instance.playerPrefsManager.GetActiveCharacter();
        CreatCharacterScriptableObject activeCharacter = null;
        foreach (var character in GameManager.instance.allCharactersData.characters)
        {
            if (character.characterNickName.ToString().ToLower() == activeCharacterName.ToLower())
            {
                activeCharacter = character;
                break;
            }
        }
        if (activeCharacter != null)
        {
            CharacterEnergyData energyOfCharacter = GameManager.instance.playerPrefsManager.GetEnergy(activeCharacter.characterNickName);
            energyTxt.text = energyOfCharacter.energy.ToString() + "/" + GameManager.instance.energyManager.energySystemConfig.maxEnergy;

            energySlider.value = (energyOfCharacter.energy / (float)GameManager.instance.energyManager.energySystemConfig.maxEnergy);
            if (energySlider.fillRect)
            {
                if (energyOfCharacter.energy < 5)
                {
                    energyIcon.sprite = energyIconEmpty;
                    energySlider.fillRect.GetComponent<Image>().color = Color.red;
                }
                else
                {
                    energyIcon.sprite = normalEnergyIcon;
                    energySlider.fillRect.GetComponent<Image>().color = Color.white;
                }

            }
        }
    }
    /// <summary>
    /// Shows the energy left after a 5-point cost and animates the slider down to it, without
    /// changing the stored value. With energy below 5 the callback runs at once. If no character
    /// matches, the callback is not run.
    /// </summary>
    public void DecreaseEnergySlider(System.Action onComplete)
    {
        string activeCharacterName = GameManager.instance.playerPrefsManager.GetActiveCharacter();
        CreatCharacterScriptableObject activeCharacter = null;
        foreach (var character in GameManager.instance.allCharactersData.characters)
        {
            if (character.characterNickName.ToString().ToLower() == activeCharacterName.ToLower())
            {
                activeCharacter = character;
                break;
            }
        }
        if (activeCharacter != null)
        {
            CharacterEnergyData energyOfCharacter = GameManager.instance.playerPrefsManager.GetEnergy(activeCharacter.characterNickName);
            if (energyOfCharacter.energy < 5)
            {
                if (onComplete != null)
                    onComplete();
                return;
            }
            energyTxt.text = (energyOfCharacter.energy - 5) + "/" + GameManager.instance.energyManager.energySystemConfig.maxEnergy;

            StartCoroutine(energyWaiter(energyOfCharacter, onComplete));
        }
    }
    IEnumerator energyWaiter(CharacterEnergyData energyData, Action onComplete)
    {
        WaitForEndOfFrame waite = new WaitForEndOfFrame();
        // Example: energy 20 with max 50 moves the slider from 0.4 to 0.3, which takes about 0.25
        // seconds at 0.4 per second.
        float targetValue = ((energyData.energy - 5) / (float)GameManager.instance.energyManager.energySystemConfig.maxEnergy);
        while (energySlider.value > targetValue)
        {
            energySlider.value -= 0.4f * Time.deltaTime;

            yield return waite;
        }

        iTween.ShakeScale(energyIcon.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.3f));

        // Waits slightly longer than the 0.3-second shake so the callback runs after the shake
        // ends.
        yield return new WaitForSeconds(0.31f);
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Sets only the text and slider from the given value; the icon and fill colour are left as
    /// they are.
    /// </summary>
    public void UpdateEnergyUI(int energy)
    {
        energyTxt.text = energy + "/" + GameManager.instance.energyManager.energySystemConfig.maxEnergy;
        energySlider.value = (energy / (float)GameManager.instance.energyManager.energySystemConfig.maxEnergy);
    }
    public void UpdateCurrency()
    {
        coin.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin, 0).ToString();
        gem.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0).ToString();
    }
    /// <summary>
    /// Shows saved coins minus amount, e.g. 500 saved and 100 pending shows 400, so
    /// UpdateCoinStepByStep can count back up.
    /// </summary>
    public void ShowLastAmountOfCoin(int amount)
    {
        coin.text = (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin, 0) - amount).ToString();
        gem.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0).ToString();
    }
    public void UpdateCoinStepByStep(int amount)
    {
        // Adds to the number currently on screen, so the coin text must hold a plain integer.
        coin.text = (int.Parse(coin.text) + amount).ToString();
    }
    public void UpdatePlayerName()
    {
        playerName.text = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, "");
    }
    /// <summary>
    /// The saved medal value over 100, capped at 1, drives the bar, e.g. 40 shows 40/100 and 250
    /// shows 100/100. The light turns on if any daily mission is done.
    /// </summary>
    public void MissionSetter()
    {
        missionSlider.value = 0;
        float mission = (GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.
            DailyMissionMedal, 0) / 100);

        mission = mission > 1 ? 1 : mission;
        missionSlider.value = mission;

        missionTxt.text = (mission * 100) + "/" + 100;

        // Stops at the first finished mission, leaving the light on; it is turned off only when
        // none are done.
        foreach (var item in GameManager.instance.playerPrefsManager.GetDailyQuests().missions)
        {
            if (item.status == MissionStatus.Done)
            {
                missionLight.SetActive(true);
                return;
            }
        }

        missionLight.SetActive(false);
    }
    #endregion Misc Methods
}
