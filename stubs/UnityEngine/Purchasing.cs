// Stand-in for Unity IAP (UnityEngine.Purchasing): written from the game's calls; not Unity's code.
// A billing stand-in that answers unpaid. Initialization succeeds with the products the game
// defines (prices unknown, so their price strings are empty); every purchase fails through the
// listener with PurchasingUnavailable, and no product ever holds a receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3,
        UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7,
    }

    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }

    public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, MacAppStore, AppleAppStore, WinRT, fake }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) : this(id, storeSpecificId, type, true) { }
        public ProductDefinition(string id, ProductType type) : this(id, id, type, true) { }

        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
            this.enabled = enabled;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }

        public override bool Equals(object obj) { var o = obj as ProductDefinition; return o != null && o.id == this.id; }
        public override int GetHashCode() { return this.id != null ? this.id.GetHashCode() : 0; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            this.localizedPriceString = priceString;
            this.localizedTitle = title;
            this.localizedDescription = description;
            this.isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata() : this(string.Empty, string.Empty, string.Empty, string.Empty, 0m) { }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public override bool Equals(object obj) { var o = obj as Product; return o != null && Equals(o.definition, this.definition); }
        public override int GetHashCode() { return this.definition != null ? this.definition.GetHashCode() : 0; }
    }

    public class ProductCollection
    {
        private readonly Product[] m_Products;
        internal ProductCollection(Product[] products) { this.m_Products = products; }

        public Product[] all { get { return this.m_Products; } }
        public HashSet<Product> set { get { return new HashSet<Product>(this.m_Products); } }

        public Product WithID(string id)
        {
            foreach (var p in this.m_Products) if (p.definition.id == id) return p;
            return null;
        }

    }

    /// <summary>What ProcessPurchase is given for a purchase that succeeds: none does here, so none is made.</summary>
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IStoreConfiguration { }
    public interface IPurchasingModule { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleConfiguration : IStoreConfiguration
    {
        string appReceipt { get; }
        bool canMakePayments { get; }
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;
        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return s_Instance ?? (s_Instance = new StandardPurchasingModule()); }
        /// <summary>
        /// The Android store argument is ignored here; in Unity IAP it chooses the Android store to
        /// target.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore androidStore) { return Instance(); }

    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        private readonly StandInStore.Configuration m_Config = new StandInStore.Configuration();

        private ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored; in Unity IAP they supply the stores used.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(this.m_Products); } }
        internal List<ProductDefinition> definitions { get { return this.m_Products; } }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return this.AddProduct(id, type, null); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            // The first store-specific ID in dictionary order is used whichever store that ID
            // names; Unity IAP uses the ID for the current store.
            if (storeIDs != null) foreach (var kv in storeIDs) { storeId = kv.Value; break; }
            this.m_Products.RemoveAll(p => p.id == id);
            this.m_Products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }

        /// <summary>The store configuration interface asked for (kept, not sent anywhere).</summary>
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this.m_Config; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) this.m_Dic[s] = id; }
        public void Add(string id, params object[] stores) { foreach (var s in stores) this.m_Dic[s.ToString()] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return this.m_Dic.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.m_Dic.GetEnumerator(); }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initializes at once: with no product defined it fails with NoProductsAvailable, else the
        /// listener gets the stand-in store's controller holding those products (no prices).
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // Both listener callbacks run inside Initialize, before it returns; Unity IAP calls
            // back later, once the store has answered.
            var store = new StandInStore(listener, builder.definitions);
            listener.OnInitialized(store, store);
        }

    }

    /// <summary>
    /// The billing stand-in behind IStoreController: it answers unpaid. A purchase fails with
    /// PurchasingUnavailable.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider
    {
        internal sealed class Configuration : IGooglePlayConfiguration, IAppleConfiguration
        {
            public string publicKey;
            public void SetPublicKey(string key) { this.publicKey = key; }
            /// <summary>
            /// Fixed values here: no receipt and no payments, whatever the device; Unity IAP
            /// reports the device's real receipt and payment setting.
            /// </summary>
            public string appReceipt { get { return string.Empty; } }
            public bool canMakePayments { get { return false; } }
        }

        private sealed class AppleExtensions : IAppleExtensions
        {
            public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) { if (errorCallback != null) errorCallback(); }
            public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(false); }
        }

        private readonly IStoreListener m_Listener;
        private readonly ProductCollection m_Products;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.m_Listener = listener;
            var list = new Product[definitions.Count];
            for (int i = 0; i < list.Length; i++) list[i] = new Product(definitions[i], new ProductMetadata());
            this.m_Products = new ProductCollection(list);
        }

        public ProductCollection products { get { return this.m_Products; } }

        public void InitiatePurchase(Product product) { this.InitiatePurchase(product, string.Empty); }
        public void InitiatePurchase(string productId) { this.InitiatePurchase(productId, string.Empty); }

        public void InitiatePurchase(string productId, string payload)
        {
            var product = this.m_Products.WithID(productId);
            if (product == null)
            {
                this.m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata()) { availableToPurchase = false }, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            this.InitiatePurchase(product, payload);
        }

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null) return;
            this.m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
        }

        /// <summary>Ends a purchase; the product holds no receipt afterwards.</summary>
        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null) return;
            product.receipt = null;
            product.transactionID = null;
        }

        public void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            // Always fails here without fetching; Unity IAP asks the store for the extra products.
            if (failCallback != null) failCallback(InitializationFailureReason.PurchasingUnavailable);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (typeof(T) == typeof(IAppleExtensions)) return (T)(object)new AppleExtensions();
            return default(T);
        }
    }
}
