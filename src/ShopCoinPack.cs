/*
 * One coin pack entry in the shop. Set fills its title, amount, gem cost and icon from the pack
 * data, and Select passes that pack to OnSelect subscribers.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ShopCoinPack : MonoBehaviour
{
    [SerializeField]
    private TMP_Text TitleText;
    [SerializeField]
    private TMP_Text costText;
    [SerializeField]
    private TMP_Text amountText;
    [SerializeField]
    private Image icon;

    private ShopCoinPackData coinPack;
    private ShopPanelConroller shop;

    public delegate void OnSelectEventHandler(ShopCoinPackData coinPack);

    public OnSelectEventHandler OnSelect;
   
    public void Set(ShopPanelConroller shop,ShopCoinPackData coinPack)
    {
        this.coinPack = coinPack;
        this.shop = shop;


        TitleText.text = coinPack.name;
        amountText.text = coinPack.amount.ToString();
        costText.text = coinPack.gemCost.ToString();
        icon.sprite = coinPack.icon;
      
    }
    public void Select()
    {
        OnSelect?.Invoke(coinPack);
    }
    private void OnDisable()
    {
        // Scale drops to zero on disable, so the entry stays invisible after being enabled again
        // until something scales it back up.
        transform.localScale = Vector3.zero;
    }
}
