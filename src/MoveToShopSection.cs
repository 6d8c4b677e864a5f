/*
 * Opens the shop panel, then moves it to the named section.
 */
using UnityEngine;

public class MoveToShopSection : MonoBehaviour
{
    [SerializeField] private ShopPanelConroller shop;
    public void MoveTo(string section)
    {
        shop.gameObject.SetActive(true);
        shop.MoveTo(section);
    }
}
