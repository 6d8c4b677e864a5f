/*
 * Displays one gem pack tile and forwards its pack data through OnSelect when Select runs, so Set
 * must come first. Like ShopChest, it resets its scale to zero on disable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopGemPack : MonoBehaviour
{
	[SerializeField]
	private TMP_Text TitleText;

	[SerializeField]
	private TMP_Text costText;

	[SerializeField]
	private TMP_Text amountText;

	[SerializeField]
	private Image icon;

	private ShopGemPackData gemPack;

	private ShopPanelConroller shop;

	public Action<ShopGemPackData> OnSelect;

	public void Set(ShopPanelConroller shop, ShopGemPackData gemPack)
	{
		this.gemPack = gemPack;
		this.shop = shop;
		TitleText.text = gemPack.name;
		amountText.text = gemPack.amount.ToString();
		// Uses the same price format as GemsPopUp, so the tile and the pop-up show the same price
		// text.
		costText.text = gemPack.cost.ToString("$#.##");
		icon.sprite = gemPack.icon;
	}

	public void Select()
	{
		OnSelect?.Invoke(gemPack);
	}

	private void OnDisable()
	{
		transform.localScale = Vector3.zero;
	}
}
