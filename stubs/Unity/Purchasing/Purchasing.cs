// Stand-in for Unity IAP (UnityEngine.Purchasing): IAPButton, IAPListener, Product and
// PurchaseFailureReason. There is no billing here: the store answers every purchase unpaid
// (PurchasingUnavailable) unless a test's own call to StandInStore.PayNextPurchase() said the
// next one is paid. The answer comes on the frame loop after the click, as a store's reply does.
using System;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable
    }

    /// <summary>The product a purchase was for.</summary>
    public class Product
    {
        internal readonly string m_Id;

        internal Product(string id) { m_Id = id; }

        public override string ToString() => m_Id;
    }

    /// <summary>
    /// Sits beside a Button: a click on the button starts the purchase of productId, and the store's
    /// answer raises onPurchaseComplete or onPurchaseFailed.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId = "";
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        private void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(Purchase);
        }

        private void Purchase() => StandInStore.Purchase(this, new Product(productId));

        internal void Answer(Product product, bool paid)
        {
            if (paid) onPurchaseComplete.Invoke(product);
            else onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
        }
    }

    /// <summary>The component that hears the purchases no IAPButton handles; the scripts only look it up.</summary>
    public class IAPListener : MonoBehaviour { }

    /// <summary>The stand-in's store. Not a Unity API: only a test's own code sets it to pay.</summary>
    public static class StandInStore
    {
        private static bool s_PayNext;

        /// <summary>The next purchase is paid; every other purchase stays unpaid.</summary>
        public static void PayNextPurchase() => s_PayNext = true;

        internal static void Purchase(IAPButton button, Product product)
        {
            bool paid = s_PayNext;
            s_PayNext = false;
            Debug.Log(paid ? $"Purchasing: {product} paid" : $"Purchasing: {product} not paid (no store here)");
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null) Deliver(button, product, paid);
            else context.Post(_ => Deliver(button, product, paid), null);
        }

        private static void Deliver(IAPButton button, Product product, bool paid)
        {
            if (button != null) button.Answer(product, paid);
        }
    }
}
