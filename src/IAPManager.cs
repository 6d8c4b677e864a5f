/*
 * Scene singleton set in Awake, so the last Awake wins. The required IAPListener on the same
 * object is fetched in Start. It exposes the shop data and events for gem purchases that succeed,
 * carrying the pack, or fail, carrying product ID and reason.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[RequireComponent(typeof(IAPListener))]
public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    public ShopDataScriptableObject shopData;

    IAPListener listener;

    public delegate void OnPurchaseGemSucceededEventHandler(ShopGemPackData gempack);
    public event OnPurchaseGemSucceededEventHandler OnPurchaseGemSucceeded;

    public delegate void OnPurchaseGemFailedEventHandler(string productId, PurchaseFailureReason reason);
    public event OnPurchaseGemFailedEventHandler OnPurchaseGemFailed;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        listener = GetComponent<IAPListener>();
    }
}
