/*
 * Shop entry pairing a character with one of its skins and an amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopSkinData", menuName = "ScriptableObjects/Shop/Shop Skin Data", order = 10)]
public class ShopSkinData : ScriptableObject
{
    public CharacterName character;
    public CharacterSkin skin;
    public int amount;
}
