/*
 * Shows a coin pack's icon, name, gem cost and amount in a pop-up and passes the purchase to the
 * shop controller that opened it. Open must run before OnPurchase, because OnPurchase uses the
 * shop and pack that Open stores. After a purchase the cost text and currency icon give way to a
 * purchased message and the button locks. The next Open puts them back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinsPopUp : MonoBehaviour
{
    [SerializeField, Header("-= SETTINGS =-")] private string errorMessageFormat;

    [SerializeField, Header("-= REFERENCES =-")] private Image icon;
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text costText;
    [SerializeField] private TMP_Text amountText;
    [SerializeField] private TMP_Text errorText;
    [SerializeField] private TMP_Text purchasedMessageText;
    [SerializeField] private Button purchaseButton;
    [SerializeField] private Image currencyIcon;
    [SerializeField] private RectTransform amountPanel;

    internal ShopCoinPackData coinPackData;
    private ShopPanelConroller shop;

    public void Open(ShopPanelConroller shop, ShopCoinPackData coinPackData)
    {
        this.shop = shop;
        this.coinPackData = coinPackData;
        icon.sprite = coinPackData.icon;
        titleText.text = coinPackData.name;
        costText.text = coinPackData.gemCost.ToString();
        amountText.text = coinPackData.amount.ToString();
        gameObject.SetActive(true);
        purchaseButton.interactable = true;
        purchasedMessageText.gameObject.SetActive(false);
        currencyIcon.gameObject.SetActive(true);
        costText.gameObject.SetActive(true);

    }
    public void Close() => gameObject.SetActive(false);

    public void OnPurchase()
    {
        // The purchase request goes to the shop first. No result is checked here before the UI
        // below switches to the purchased state.
        shop.PurchaseCoinPack(coinPackData);
        costText.gameObject.SetActive(false);
        purchasedMessageText.gameObject.SetActive(true);
        purchaseButton.interactable = false;
        currencyIcon.gameObject.SetActive(false);
    }
}
