/*
 * Shows a real-money gem pack and runs its purchase through the IAPButton on the purchase button.
 * Outcomes go out through OnPurchaseComplete and OnPurchaseFailed, and closing raises OnClose.
 * Awake caches the IAPButton, which Open uses to set the product id and rewire the purchase
 * listeners. OnPurchase locks the button while the purchase is pending. Success keeps it locked
 * and shows the purchased message, and failure unlocks it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class GemsPopUp : MonoBehaviour
{
	public delegate void OnCloseEventHandler();

	[Header("-= SETTINGS =-")]
	[SerializeField]
	private string errorMessageFormat;

	[SerializeField]
	private string purchasedMessage;

	[Header("-= REFERENCES =-")]
	[SerializeField]
	private TMP_Text titleText;

	[SerializeField]
	private Image icon;

	[SerializeField]
	private TMP_Text amountText;

	[SerializeField]
	private TMP_Text costText;

	[SerializeField]
	[Space]
	private TMP_Text errorText;

	[SerializeField]
	private Button purchaseButton;

	internal ShopGemPackData gemPack;

	private ShopPanelConroller shop;

	private IAPButton iapButton;

	public event OnCloseEventHandler OnClose;

	public Action<ShopGemPackData> OnPurchaseComplete;

	public Action<ShopGemPackData> OnPurchaseFailed;

	public void Open(ShopPanelConroller shop, ShopGemPackData gemPack)
	{
		this.shop = shop;
		this.gemPack = gemPack;
		titleText.text = gemPack.name;
		amountText.text = gemPack.amount.ToString();
		// "$#.##" uses optional digits: 4.99 shows as "$4.99", 5 as "$5" and 0.5 as "$.5".
		costText.text = gemPack.cost.ToString("$#.##");
		purchaseButton.interactable = true;
		icon.sprite = gemPack.icon;
		base.gameObject.SetActive(true);
		iapButton.productId = gemPack.productId;
		// Removing before adding keeps a single subscription of each handler when the pop-up opens
		// more than once. The handlers read gemPack, so they report the pack from the latest Open.
		iapButton.onPurchaseComplete.RemoveListener((UnityEngine.Events.UnityAction<UnityEngine.Purchasing.Product>)OnSucceeded);
		iapButton.onPurchaseFailed.RemoveListener((UnityEngine.Events.UnityAction<UnityEngine.Purchasing.Product,UnityEngine.Purchasing.PurchaseFailureReason>)OnFailed);
		iapButton.onPurchaseComplete.AddListener((UnityEngine.Events.UnityAction<UnityEngine.Purchasing.Product>)OnSucceeded);
		iapButton.onPurchaseFailed.AddListener((UnityEngine.Events.UnityAction<UnityEngine.Purchasing.Product,UnityEngine.Purchasing.PurchaseFailureReason>)OnFailed);
	}

	private void Awake()
	{
		iapButton = purchaseButton.GetComponent<IAPButton>();
	}


	public void Close()
	{
		base.gameObject.SetActive(false);
		OnClose?.Invoke();
    }

	public void OnPurchase()
	{
		purchaseButton.interactable = false;
	}

	public void OnSucceeded(Product product)
	{
		costText.text = purchasedMessage;
		purchaseButton.interactable = false;
		OnPurchaseComplete?.Invoke(gemPack);
	}

	public void OnFailed(Product product, PurchaseFailureReason reason)
	{
		purchaseButton.interactable = true;
		OnPurchaseFailed?.Invoke(gemPack);
	}
}
