// Stands in for Unity IAP's IAPButton (billing): always unpaid unless a test allows the next purchase.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        // Host call, set only by a test: the next purchase is paid.
        public static bool allowNextPurchase;

        static IAPButton()
        {
            Engine.onReset += () => allowNextPurchase = false;
        }

        public void PurchaseProduct()
        {
            var product = new Product(productId);
            if (allowNextPurchase)
            {
                allowNextPurchase = false;
                Console.WriteLine("[Purchase] " + productId + ": paid");
                onPurchaseComplete.Invoke(product);
            }
            else
            {
                Console.WriteLine("[Purchase] " + productId + ": unpaid, failed");
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
