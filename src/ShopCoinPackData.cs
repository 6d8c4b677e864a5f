/*
 * Shop asset for a coin pack: its title, icon, gem price and coin amount.
 */
using UnityEngine;
[System.Serializable]
[CreateAssetMenu(fileName = "ShopCoinData", menuName = "ScriptableObjects/Shop/Shop Coin Data", order = 12)]
public class ShopCoinPackData : ShopProduct
{
    public string name;
    public Sprite icon;
    public int gemCost;
    public int amount;
}
