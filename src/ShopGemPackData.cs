/*
 * Shop asset for a gem pack: its title, icon, cost as a float, and gem amount.
 */
using UnityEngine;
[System.Serializable]
[CreateAssetMenu(fileName = "ShopGemData", menuName = "ScriptableObjects/Shop/Shop Gem Data", order = 11)]
public class ShopGemPackData : ShopProduct
{
    public string name;
    public Sprite icon;
    public float cost;
    public int amount;
}
