// Stands in for Unity IAP's IAPButton (billing): always unpaid.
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

        /// <summary>
        /// Unity IAP starts a store purchase here; this stub fails at once with PaymentDeclined.
        /// </summary>
        public void PurchaseProduct()
        {
            Console.WriteLine("[Purchase] " + productId + ": unpaid, failed");
            onPurchaseFailed.Invoke(new Product(), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
