// Stand-in for Unity IAP's codeless button (UnityEngine.Purchasing.IAPButton): buys its catalog product on click.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEventBase
        {
            public void AddListener(Action<Product, PurchaseFailureReason> call) => calls.Add(call);
            public void Invoke(Product product, PurchaseFailureReason reason) { foreach (Action<Product, PurchaseFailureReason> a in calls.ToArray()) a(product, reason); }
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
        public Text priceText;

        void Awake()
        {
            var b = GetComponent<Button>();
            if (b) b.onClick.AddListener(PurchaseProduct);
        }

        void Start()
        {
            var p = IAPButtonStoreManager.Instance.StoreController?.products.WithID(productId);
            if (p == null) return;
            if (priceText) priceText.text = p.metadata.localizedPriceString;
        }

        public void PurchaseProduct() => IAPButtonStoreManager.Instance.InitiatePurchase(this);

        public class IAPButtonStoreManager : IStoreListener
        {
            static IAPButtonStoreManager instance;
            public static IAPButtonStoreManager Instance => instance ?? (instance = new IAPButtonStoreManager());

            IStoreController controller;
            IAPButton pending;

            public IStoreController StoreController
            {
                get
                {
                    if (controller == null || !UnityPurchasing.Available)
                    {
                        controller = null;
                        var b = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                        foreach (var i in ProductCatalog.LoadDefaultCatalog().allProducts) b.AddProduct(i.id, i.type);
                        UnityPurchasing.Initialize(this, b);
                    }
                    return controller;
                }
            }

            public void InitiatePurchase(IAPButton button)
            {
                pending = button;
                if (StoreController == null) button.onPurchaseFailed.Invoke(null, PurchaseFailureReason.PurchasingUnavailable);
                else controller.InitiatePurchase(button.productId);
            }

            public void OnInitialized(IStoreController c, IExtensionProvider e) { controller = c; }
            public void OnInitializeFailed(InitializationFailureReason error) { }

            /// <summary>
            /// Reports to whichever button last started a purchase and always returns Complete,
            /// while Unity's button manager notifies the buttons whose product id matches.
            /// </summary>
            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
            {
                pending?.onPurchaseComplete.Invoke(e.purchasedProduct);
                return PurchaseProcessingResult.Complete;
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) => pending?.onPurchaseFailed.Invoke(product, reason);
        }
    }
}
