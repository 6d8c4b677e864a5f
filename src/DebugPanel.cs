/*
 * Offers a developer panel that writes keys, cards, currencies, trophies, XP and the daily medal
 * total from text fields and dropdowns, and logs the stored cards and chest items. Each write
 * parses its input first and logs a generic error when parsing or storing throws, so text that
 * does not parse writes nothing. Closing refreshes the main menu's currency and energy display so
 * edits show at once.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
    public TMP_InputField key_Text;

    public TMP_Dropdown keyCharacterDropDown;
    
    public TMP_InputField trophyText;
    
    public TMP_InputField playerItemAmount;
    
    public TMP_Dropdown playerItemsDropDown;
    
    public MainMenuUIController mainMenuController;

    public TrophySliderUiController trophySlider;

    public ChestCreator chest;

    
    public Toggle chkResetDailyChest;
    /// <summary>
    /// Set in Awake, so it stays null until a panel has awakened, and the last panel to wake wins.
    /// </summary>
    public static DebugPanel instance;

    private void Awake()
    {
        instance = this;
    }

    public void SetKey()
    {
        try
        {
            // Text that is not a whole number, such as "" or "2.5", throws and is reported as
            // Error.
            var key = Convert.ToInt32(key_Text.text.Trim());
            GameManager.instance.playerPrefsManager.
                SetCharacterKeyData(keyCharacterDropDown.captionText.text, key);
            Debug.Log("Key saved.");
        }
        catch (Exception e)
        {
            Debug.LogError("Error");
            return;
        }
    }
    
    public void GetItems()
    {
       
        // Prints each item as its key and value separated by a comma.
        foreach (var item in chest.GetItems())
        {
            Debug.Log($"{item.Key} , {item.Value}");
        }

     
    }

    
    public void GetCards()
    {
       
        foreach (var item in GameManager.instance.playerPrefsManager.GetAllPlayerCards())
        {
            Debug.Log($"{item.Key} , {item.Value}");
        }

     
    }

    public void OnScrollChanged(ScrollRect scroll)
    {
    }
    

    public void AddCard()
    {
        try
        {
            // Reads the same input field as SetKey, so one value serves as either a key count or a
            // card count.
            var cards = Convert.ToInt32(key_Text.text.Trim());
            GameManager.instance.playerPrefsManager.
                SetCharacterCardData(keyCharacterDropDown.captionText.text, cards);
            Debug.Log("Cards saved.");
        }
        catch (Exception e)
        {
            Debug.LogError("Error");
            return;
        }
    }

    /// <summary>
    /// The dropdown caption must match one of these labels exactly; any other text does nothing.
    /// Each choice adds the amount to the existing value.
    /// </summary>
    public void SetPlayerItems()
    {
        var itemName = playerItemsDropDown.captionText.text;
        try
        {
            switch (itemName)
            {
                case "Coin":
                {
                    GameManager.instance.playerPrefsManager.
                        SetData(PlayerPrefsKeys.Coin, int.Parse(playerItemAmount.text.Trim()));
                        Debug.Log("Coins added.");
                    break;
                }
                
                case "Gem":
                {
                    GameManager.instance.playerPrefsManager.
                        SetData(PlayerPrefsKeys.Gem, int.Parse(playerItemAmount.text.Trim()));
                    Debug.Log("Gems added.");
                    break;
                }
                

                case "Energy Drink":
                {
                    GameManager.instance.playerPrefsManager.
                        SetData(PlayerPrefsKeys.Drink, int.Parse(playerItemAmount.text.Trim()));
                        Debug.Log("Drinks added.");
                    break;
                }
                

                case "Trophy":
                {
                    GameManager.instance.playerPrefsManager.
                        SetData(PlayerPrefsKeys.Trophy, int.Parse(playerItemAmount.text.Trim()));

                    // The trophy bar is refreshed right away so it shows the new count.
                    trophySlider.Init();
                    Debug.Log("Trophies added.");
                    break;
                }
                


                case "XP":
                {
                    GameManager.instance.playerPrefsManager.
                        SetData(PlayerPrefsKeys.Xp, int.Parse(playerItemAmount.text.Trim()));
                    Debug.Log("XP added.");
                    break;
                }

                case "DailyQuestBarValue":
                {
                    GameManager.instance.playerPrefsManager.
                        SetData(PlayerPrefsKeys.DailyMissionMedal, float.Parse(playerItemAmount.text.Trim()));
                    Debug.Log("DailyQuestBarValue added.");
                    break;
                }
                    
            }

         
        }
        catch
        {
            Debug.LogError("Error");
            return;
        }
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
        // Refreshes currency and energy so values edited here appear on the main menu.
        mainMenuController.UpdateCurrency();
                        mainMenuController.UpdateEnergyUI();
    }

    public void AddAllCharacters()
    {
        GameManager.instance.playerPrefsManager.AddAllCharacters();
    }

    public void AddAllSkinsToCurrentCharacter()
    {
        // Targets the currently selected character, passed by its nickname text.
        GameManager.instance.playerPrefsManager.
            AddCharacterAllSkins(GameManager.instance.currentCharacter.characterNickName.ToString());
    }

    public void Test()
    {
    }


}
