/*
 * Shows one chest offer, with its name, lid and body sprites and gem cost. Select raises OnSelect
 * with that chest so listeners can act on it. Set must run first, because Select passes the chest
 * that Set stored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopChest : MonoBehaviour
{
    public delegate void OnSelectEventHandler(ChestCreator chest);

    [SerializeField]
    private TMP_Text titleText;

    [SerializeField]
    private Image lidImage;

    [SerializeField]
    private Image bodyImage;

    [SerializeField]
    private TMP_Text amountText;

    private ShopPanelConroller shop;

    private ChestCreator chest;

    public event OnSelectEventHandler OnSelect;

    public void Set(ShopPanelConroller shop, ChestCreator chest)
    {
        this.shop = shop;
        this.chest = chest;
        titleText.text = chest.chestName;
        lidImage.sprite = chest.lid;
        bodyImage.sprite = chest.body;
        amountText.text = chest.gemCost.ToString();
    }

    public void Select()
    {
        this.OnSelect?.Invoke(chest);
    }

    public void Close()
    {
        base.gameObject.SetActive(value: false);
    }

    private void OnDisable()
    {
        // Scale drops to zero whenever the object is disabled, so it stays invisible after
        // re-enabling until something scales it up again.
        base.transform.localScale = Vector3.zero;
    }
}
