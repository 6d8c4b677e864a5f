/*
 * Base for shop assets, giving each one a product id string.
 */
using UnityEngine;

public abstract class ShopProduct : ScriptableObject
{
    public string productId;
}
