/*
 * A popup for buying one skin. Open fills the image and title, then shows either the purchase
 * button or, when the player lacks the character, an error message. OnPurchase hands the skin to
 * the shop, closes the popup and asks the shop to refresh the matching tiles.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkinPopUp : MonoBehaviour
{
    [Header("-= SETTINGS =-")]
    [SerializeField] private string errorMessageFormat;

    [SerializeField, Header("-= REFERENCES =-")] private Image skinImage;
    [SerializeField] private TMP_Text skinName;
    [SerializeField] private TMP_Text amountText;
    [SerializeField] private TMP_Text errorText;

    [SerializeField] private Button purchaseButton;

    internal ShopSkinData skinData;

    ShopPanelConroller shop;

    public void Open(ShopPanelConroller shop, ShopSkinData skinData)
    {
        this.shop = shop;
        this.skinData = skinData;

        // First throws when no character has this nickname.
        var characterData = GameManager.instance.allCharactersData.characters.First(c => c.characterNickName == skinData.character);

        var skin = characterData.skins.FirstOrDefault(c => c.skinKey == skinData.skin.skinKey);

        skinImage.sprite = skin != null ? skin.skinImage : null;
        skinName.text = characterData.characterName.ToUpper() + " (" + skinData.skin.skinName + ")";

        //If the player don't unlocked the corresponding character, show a message
        if (GameManager.instance.playerPrefsManager.GetCharacter(skinData.character) == null)
        {
            // The {0} in errorMessageFormat is replaced with the upper-case character name.
            errorText.text = string.Format(errorMessageFormat, characterData.characterName.ToUpper());
            purchaseButton.gameObject.SetActive(false);
            errorText.gameObject.SetActive(true);
        }
        else
        {
            // When the skin is not found, the button and error visibility stay as the previous
            // Open left them.
            if (skin != null)
            {
                errorText.gameObject.SetActive(false);
                amountText.text = skinData.amount.ToString();

                purchaseButton.gameObject.SetActive(true);
            }
        }

        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnPurchase()
    {
        shop.PurchaseSkin(skinData);
        Close();
        // Runs after PurchaseSkin so that it sees the saved skins; if the purchase was refused, no
        // tile changes.
        shop.UpdateSkin(skinData);
    }
}
