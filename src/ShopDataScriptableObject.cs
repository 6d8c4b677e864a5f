/*
 * Shop configuration asset grouping skin offers, the chest list, and gem and coin pack offers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopConfig", menuName = "ScriptableObjects/Shop/ShopConfig", order = 10)]
[SerializeField]
public class ShopDataScriptableObject : ScriptableObject
{
    public ShopSkinData[] skins;
    public ChestsScriptableObject chests;
    public ShopGemPackData[] gemPacks;
    public ShopCoinPackData[] coinPack;
}
