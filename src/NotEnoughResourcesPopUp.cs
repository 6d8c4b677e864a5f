/*
 * Remembers a shop scroll position when opened. MoveToSection hides the pop-up and asks the shop
 * to move to that position.
 */
using UnityEngine;

public class NotEnoughResourcesPopUp : MonoBehaviour
{
	private float resourcePositionX;
	private ShopPanelConroller shop;

	public void Open(ShopPanelConroller shop, float resourcePositionX)
	{
		this.shop = shop;
		this.resourcePositionX = resourcePositionX;
		gameObject.SetActive(true);
	}

	public void MoveToSection()
	{
		gameObject.SetActive(false);
		shop.MoveTo(resourcePositionX);
	}
}
