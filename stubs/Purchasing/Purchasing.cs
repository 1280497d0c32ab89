// Stand-in for Unity IAP (UnityEngine.Purchasing): catalog, store controller, billing answer, Apple extensions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class StoreID { public string store, id; }

    public class ProductCatalogItem
    {
        public string id, price;
        public ProductType type;
        public List<StoreID> allStoreIDs = new List<StoreID>();
    }

    public class ProductCatalog
    {
        public List<ProductCatalogItem> products = new List<ProductCatalogItem>();
        public ICollection<ProductCatalogItem> allProducts => products;

        public static ProductCatalog LoadDefaultCatalog()
        {
            var t = Resources.Load<TextAsset>("IAPProductCatalog");
            return t == null ? new ProductCatalog() : JsonConvert.DeserializeObject<ProductCatalog>(t.text);
        }
    }

    public class IDs
    {
        /// <summary>
        /// Store-specific ids are dropped here, so every store sees the catalog id.
        /// </summary>
        public void Add(string id, params string[] stores) { }
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public class ProductDefinition { public string id; public ProductType type; }

    public class ProductMetadata
    {
        public string localizedPriceString, localizedTitle, localizedDescription, isoCurrencyCode = "USD";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt, transactionID;
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Every purchase is declined until a test replaces this.
        /// </summary>
        public static Func<Product, bool> Billing = p => false;
        public static bool Available = true;

        /// <summary>
        /// Runs synchronously and takes prices from the catalog file instead of a store, and the
        /// currency code stays USD.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (!Available) { listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable); return; }
            var prices = ProductCatalog.LoadDefaultCatalog().products.ToDictionary(i => i.id, i => i.price ?? "");
            var all = builder.products.Select(d =>
            {
                string p = prices.TryGetValue(d.id, out var x) ? x : "";
                decimal.TryParse(new string(p.Where(c => char.IsDigit(c) || c == '.').ToArray()), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal v);
                return new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = p, localizedTitle = d.id, localizedPrice = v } };
            }).ToArray();
            var c = new Controller { listener = listener, products = new ProductCollection { all = all } };
            listener.OnInitialized(c, c);
        }

        class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            int ids;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

            public void InitiatePurchase(Product product)
            {
                if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
                bool paid = Billing(product);
                Host.Log("Purchasing: " + product.definition.id + " " + product.metadata.localizedPriceString + (paid ? " -> paid" : " -> declined"));
                Host.Later(() => { if (paid) Deliver(product); else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); });
            }

            void Deliver(Product product)
            {
                product.transactionID = "txn" + (++ids);
                product.receipt = JsonConvert.SerializeObject(new { Store = "fake", TransactionID = product.transactionID, Payload = product.definition.id });
                // The Complete or Pending answer is ignored, so a pending purchase is never
                // delivered again the way Unity IAP redelivers it on the next start.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            /// <summary>
            /// Billing doubles as the ownership test, and the callback tells whether anything was
            /// restored rather than whether the restore itself succeeded.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                var owned = products.all.Where(p => p.definition.type == ProductType.NonConsumable && Billing(p)).ToList();
                owned.ForEach(Deliver);
                callback(owned.Count > 0);
            }
        }
    }
}
