// Stand-in for Unity IAP's IAPButton (billing), as the project's modified copy with the static OnIAPStarted and
// OnIAPFinished events: a tap asks the store for the product and runs the complete or failed event.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public static event Action OnIAPStarted;
        public static event Action OnIAPFinished;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        // As the real button, a Button on the same object taps through to the purchase.
        private void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        // The tap: started, the store's answer, finished.
        public void PurchaseProduct()
        {
            if (OnIAPStarted != null)
            {
                OnIAPStarted();
            }

            Product product;
            PurchaseFailureReason reason;
            if (Store.Buy(productId, out product, out reason))
            {
                onPurchaseComplete.Invoke(product);
            }
            else
            {
                onPurchaseFailed.Invoke(product, reason);
            }

            if (OnIAPFinished != null)
            {
                OnIAPFinished();
            }
        }
    }
}
