// Stand-in for Unity IAP (UnityEngine.Purchasing). Initialization succeeds with the products the builder was given;
// every purchase answers unpaid: IStoreListener.OnPurchaseFailed(product, PurchasingUnavailable). Only a test's own
// call to StandInBilling.PayNextPurchase() makes the next purchase go through ProcessPurchase. Prices are the
// stand-in's own (StandInBilling, default $0.99), not a store's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled,
        PaymentDeclined, DuplicateTransaction, Unknown
    }

    // Stand-in only: the billing switch and the prices. Nothing in the game sets these.
    public static class StandInBilling
    {
        static bool payNext;
        static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
        public const decimal DefaultPrice = 0.99m;

        static StandInBilling()
        {
            EngineHost.Resetting += () => { payNext = false; prices.Clear(); };
        }

        public static void PayNextPurchase() { payNext = true; }
        public static void SetPrice(string productId, decimal price) { prices[productId] = price; }

        public static decimal Price(string productId)
        {
            decimal p;
            return prices.TryGetValue(productId, out p) ? p : DefaultPrice;
        }

        internal static bool TakePayment()
        {
            bool p = payNext;
            payNext = false;
            return p;
        }
    }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var s in stores) ids[s] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal string ForStore(string store)
        {
            string id;
            return ids.TryGetValue(store, out id) ? id : null;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal price)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description;
            isoCurrencyCode = currencyCode; localizedPrice = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        // The stand-in's price of the product at the time of asking.
        public ProductMetadata metadata
        {
            get
            {
                decimal price = StandInBilling.Price(definition.id);
                return new ProductMetadata("$" + price.ToString("0.00", CultureInfo.InvariantCulture), definition.id,
                    "price of the billing stand-in", "USD", price);
            }
        }
        /// <summary>
        /// Always true here; in Unity IAP it reflects what the store reported for the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }
        public HashSet<Product> set { get { return new HashSet<Product>(products); } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
        public Product WithStoreSpecificID(string id) { return products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed are ignored here, whereas Unity IAP uses them to set up the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay id is used, whatever the platform, unlike Unity IAP, which takes
            // the id for the store in use; with no such id the product's own id serves, and adding
            // an id again replaces the earlier definition.
            string specific = storeIDs == null ? null : storeIDs.ForStore(GooglePlay.Name);
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, specific ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener is called back before Initialize returns, whereas Unity IAP initializes
            // asynchronously and calls OnInitialized later.
            var controller = new StandInStoreController(listener, builder.products.Select(d => new Product(d)).ToArray());
            Debug.Log("[IAP] initialized with " + controller.products.all.Length + " products (billing stand-in)");
            listener.OnInitialized(controller, controller);
        }
    }

    class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        int transactions;
        public ProductCollection products { get; private set; }

        public StandInStoreController(IStoreListener listener, Product[] all)
        {
            this.listener = listener;
            products = new ProductCollection(all);
        }

        public void InitiatePurchase(string productId)
        {
            var p = products.WithID(productId);
            if (p == null)
            {
                Debug.Log("[IAP] purchase of unknown product " + productId);
                listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(p);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !products.all.Contains(product))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandInBilling.TakePayment())
            {
                Debug.Log("[IAP] purchase of " + product.definition.id + " unpaid: PurchasingUnavailable (billing stand-in)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            transactions++;
            product.transactionID = "standin-" + transactions;
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            Debug.Log("[IAP] purchase of " + product.definition.id + " paid by the test's switch (billing stand-in)");
            // The result of ProcessPurchase is ignored, so Pending has no effect here, whereas
            // Unity IAP keeps a pending purchase open until ConfirmPendingPurchase is called.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void ConfirmPendingPurchase(Product product)
        {
            // Only logs here; nothing is ever held as pending.
            Debug.Log("[IAP] ConfirmPendingPurchase " + (product == null ? "null" : product.definition.id));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Reports success with nothing replayed, whereas on the Apple store Unity IAP sends
            // earlier purchases through ProcessPurchase again.
            Debug.Log("[IAP] RestoreTransactions: nothing to restore");
            if (callback != null) callback(true);
        }
    }
}
