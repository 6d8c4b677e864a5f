/*
 * Shows and refills energy for one character at a time, stepping through allCharactersData with
 * previous and next buttons. On enable it starts at selectedCharacter, or at the current character
 * when none was set, locates its index, starts a countdown coroutine and refreshes the view.
 * OnDisable clears selectedCharacter. Drinks and gems are spent through the player prefs manager,
 * and the energy manager raises the stored energy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnergyPanel : MonoBehaviour
{
    private string useDrinkText = "Use Drink ({0})";
    private string fillEnergyText = "Fill Energy (0)";

    public EnergyProgressBar energyProgressBar;
    [SerializeField] private TMP_Text remainingTime;
    [SerializeField] private Image characterImage;
    [SerializeField] private Button previousButton;
    [SerializeField] private TMP_Text characterNameText;
    [SerializeField] private Button nextButton;
    [SerializeField] private GameObject shopNotification;
    [SerializeField] private Button useDrinkButton;
    [SerializeField] private Button fillButton;
    [Space]
    [SerializeField] private MainMenuUIController mainMenu;
    /// <summary>
    /// Set from outside before enabling; OnEnable falls back to GameManager's current character
    /// only when it is null.
    /// </summary>
    internal CreatCharacterScriptableObject selectedCharacter;
    private int selectedCharacterIndex = 0;

    private void OnEnable()
    {
        TouchDeactivatorPanel.instance.Deactivate();
        selectedCharacterIndex = 0;
        if (selectedCharacter == null)
        {
            selectedCharacter = GameManager.instance.currentCharacter;

        }

        // Reference comparison; when the character is not in the list the index stays 0.
        for (int i = 0; i < GameManager.instance.allCharactersData.characters.Length; i++)
        {
            if (GameManager.instance.allCharactersData.characters[i] == selectedCharacter)
            {
                selectedCharacterIndex = i;
                break;
            }

        }

       
        StartCoroutine(UpdateTimer());
        this.UpdateUI();
        this.energyProgressBar.character = GameManager.instance.allCharactersData.characters[selectedCharacterIndex];

        this.energyProgressBar.isForCurrentCharacter = false;
        this.energyProgressBar.UpdateEnergyPanel();
    }
    /// <summary>
    /// Redraws icon, name and energy bar for the character at selectedCharacterIndex. The drink
    /// button is enabled only with at least one drink and energy below maxEnergy. The fill label
    /// shows the missing energy, which is also its gem cost in OnFillEnergy.
    /// </summary>
    private void UpdateUI()
    {
        characterImage.sprite = GameManager.instance.allCharactersData.characters[selectedCharacterIndex].icon;
        characterNameText.text = GameManager.instance.allCharactersData.characters[selectedCharacterIndex].characterName.ToUpper();


        this.energyProgressBar.character = GameManager.instance.allCharactersData.characters[selectedCharacterIndex];

        this.energyProgressBar.UpdateEnergyPanel();

        var energy = GameManager.instance.playerPrefsManager.GetEnergy(energyProgressBar.character.characterNickName);

        var drinkAmount = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Drink);
        useDrinkButton.interactable = (drinkAmount > 0) && (energy.energy < GameManager.instance.energyManager.energySystemConfig.maxEnergy);
        useDrinkButton.GetComponentInChildren<TMP_Text>().text = string.Format(useDrinkText, drinkAmount.ToString());

        var userGem = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem);

        var difference = GameManager.instance.energyManager.energySystemConfig.maxEnergy - energy.energy;
        fillButton.GetComponentInChildren<TMP_Text>().text = string.Format("Fill Energy  {0}",difference);

        // Example with four characters: index 0 disables previous, index 3 disables next, and
        // indices 1 and 2 enable both.
        if (selectedCharacterIndex == 0)
        {
            previousButton.interactable = false;
            nextButton.interactable = true;
        }

        else if (selectedCharacterIndex == GameManager.instance.allCharactersData.characters.Length - 1)
        {
            previousButton.interactable = true;
            nextButton.interactable = false;
        }

        else
        {
            previousButton.interactable = true;
            nextButton.interactable = true;
        }



       
        this.mainMenu.UpdateCurrency();
    }
    /// <summary>
    /// Countdown to the next energy point. It shows -- and ends when energy is full; otherwise it
    /// adds regenerationTime seconds to the stored time, a DateTime binary value kept as text, and
    /// subtracts UtcNow. E.g. regenerationTime 300 with the time stored 10 seconds ago gives 290
    /// seconds, shown as 4 mins 50 secs. It then waits half a second and starts itself again.
    /// </summary>
    private IEnumerator UpdateTimer()
    {
        var energy = GameManager.instance.playerPrefsManager.GetEnergy(GameManager.instance.allCharactersData.characters[selectedCharacterIndex].characterNickName);

        if (energy.energy == GameManager.instance.energyManager.energySystemConfig.maxEnergy)
        {
            this.remainingTime.text = "--";
            yield break;
        }

        var date = DateTime.FromBinary(long.Parse(energy.time));
        var remainingTime = date.Add(new TimeSpan(0, 0, (int)GameManager.instance.energyManager.regenerationTime)) - DateTime.UtcNow;


        var minText = (remainingTime.Minutes <= 1) ? "min" : "mins";
        var secondText = (remainingTime.Seconds <= 1) ? "sec" : "secs";
        this.remainingTime.text = string.Format("{0} {1} {2} {3}", remainingTime.Minutes, minText, remainingTime.Seconds, secondText);

        // Refreshes the panel only when the remaining time is at least regenerationTime - 1
        // seconds, e.g. 299 of 300, so labels update once per new interval rather than every half
        // second.
        if (remainingTime.TotalSeconds >= (int)GameManager.instance.energyManager.regenerationTime - 1)
        {
            this.UpdateUI();
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(UpdateTimer());
    }

    public void Open()
    {

        gameObject.SetActive(true);
    }

    public void Close()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clamping keeps the index inside the character list at the last entry; the timer and view
    /// then restart for the new character.
    /// </summary>
    public void OnNextButtonClicked()
    {
        selectedCharacterIndex++;
        selectedCharacterIndex = Mathf.Clamp(selectedCharacterIndex, 0, GameManager.instance.allCharactersData.characters.Length - 1);
        StartCoroutine(UpdateTimer());
        this.UpdateUI();

    }

    public void OnPreviousButtonClicked()
    {
        selectedCharacterIndex--;
        selectedCharacterIndex = Mathf.Clamp(selectedCharacterIndex, 0, GameManager.instance.allCharactersData.characters.Length - 1);
        StartCoroutine(UpdateTimer());

        this.UpdateUI();


    }

    /// <summary>
    /// Spends one drink to add energyDrinkRegeneration energy, doing nothing when energy is already
    /// at or above maxEnergy.
    /// </summary>
    public void OnUseEnergyDrink()
    {
        var character = GameManager.instance.allCharactersData.characters[selectedCharacterIndex];
        var energy = GameManager.instance.playerPrefsManager.GetEnergy(character.characterNickName);
        if (energy.energy >= GameManager.instance.energyManager.energySystemConfig.maxEnergy)
        {
            return;
        }

        var drinkAmount = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Drink);
        if (drinkAmount > 0)
        {
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Drink, -1);
            GameManager.instance.energyManager.IncreaseEnergy(energy, GameManager.instance.energyManager.energySystemConfig.energyDrinkRegeneration, true, false);

            this.UpdateUI();

        }
        else
        {
            Debug.Log("No energy drink available.");
        }
    }

    /// <summary>
    /// Buys the missing energy at one gem per point. E.g. maxEnergy 10 and energy 7 needs 3 gems,
    /// so SetData receives -3 and IncreaseEnergy is passed maxEnergy. Without enough gems the shop
    /// notification is shown.
    /// </summary>
    public void OnFillEnergy()
    {
        var character = GameManager.instance.allCharactersData.characters[selectedCharacterIndex];
        var energy = GameManager.instance.playerPrefsManager.GetEnergy(character.characterNickName);
        if (energy.energy >= GameManager.instance.energyManager.energySystemConfig.maxEnergy)
        {
            return;
        }
        var userGem = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem);
        if (userGem >= GameManager.instance.energyManager.energySystemConfig.maxEnergy - energy.energy)
        {


            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, -(GameManager.instance.energyManager.energySystemConfig.maxEnergy - energy.energy));
            GameManager.instance.energyManager.IncreaseEnergy(energy, GameManager.instance.energyManager.energySystemConfig.maxEnergy, true, true);

            this.UpdateUI();

        }
        else
        {
            this.shopNotification.SetActive(true);
            Debug.Log("No energy drink available.");
        }
    }

    /// <summary>
    /// Clearing makes the next OnEnable fall back to the current character unless a caller sets
    /// selectedCharacter again.
    /// </summary>
    private void OnDisable()
    {
        selectedCharacter = null;
    }
}
