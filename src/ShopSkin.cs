/*
 * A single shop skin tile. Set binds it to a ShopSkinData: it looks up the character by nickname
 * and the skin by key, shows the skin's sprite and gem price, and marks the tile purchased if the
 * player already owns the skin. Pressing the tile raises OnSelect with the tile itself.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopSkin : MonoBehaviour
{
    public Image skinImage;
    public Image gemIcon;
    public TMP_Text amount;
    public TMP_Text description;

    public event OnSelectEventHandler OnSelect;
    public delegate void OnSelectEventHandler(ShopSkin skinButton);

    internal ShopSkinData skinData;

    public void Set(ShopSkinData skinData)
    {
        this.skinData = skinData;

        var characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == skinData.character);

        // If the character or the skin is not found, the tile keeps its prefab sprite and price
        // text.
        if (characterData != null)
        {
            var skin = characterData.skins.FirstOrDefault(c => c.skinKey == skinData.skin.skinKey);

            if (skin != null)
            {
                skinImage.sprite = skin.skinImage;
                amount.text = skinData.amount.ToString();

                var skins = GameManager.instance.playerPrefsManager.GetSkins(characterData.characterNickName);

                if (skins != null && skins.Contains(skin.skinKey))
                {
                    SetSkinToPurchased();
                }
            }
        }
    }

    public void Select()
    {
        OnSelect?.Invoke(this);
    }

    internal void SetSkinToPurchased()
    {
        GetComponent<Button>().interactable = false;
        description.gameObject.SetActive(true);
        amount.gameObject.SetActive(false);
        gemIcon.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // The tile collapses to zero scale whenever it is disabled, and stays invisible until
        // something sets a nonzero scale again.
        transform.localScale = Vector3.zero;

    }
}
