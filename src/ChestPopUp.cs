/*
 * Shows a purchase pop-up for one chest and forwards the purchase to the shop. Open must run
 * first: it stores the shop and chest that OnPurchase later uses, fills the lid and body sprites,
 * gem cost and title, then activates the pop-up. OnPurchase passes the stored chest to the shop's
 * PurchaseChest and then hides the pop-up with Close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChestPopUp : MonoBehaviour
{
    [Header("-= SETTINGS =-")]
    [SerializeField] private string errorMessageFormat;

    [Header("-= REFERENCES =-")]
    [SerializeField] private Image chestLidImage;
    [SerializeField] private Image chestBodyImage;
    [SerializeField] private TMP_Text amountText;
    [SerializeField] private TMP_Text errorText;
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private Button purchaseButton;

    internal ChestCreator chest;
    private ShopPanelConroller shop;

    public void Open(ShopPanelConroller shop, ChestCreator chest)
    {
        this.shop = shop;
        this.chest = chest;

        // Update the chest Ui
        chestLidImage.sprite = chest.lid;
        chestBodyImage.sprite = chest.body;
        amountText.text = chest.gemCost.ToString();
        titleText.text = chest.chestName + " Chest";

        // Display the pop up UI
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnPurchase()
    {
        Debug.Log("OnPurchase Methods");
        shop.PurchaseChest(chest);
        Close();
    }
}
