// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing library. Not the store: it
// answers the listener with the configured products, and every purchase answers unpaid
// (OnPurchaseFailed). Only a test's own call to ApproveNextPurchase lets the next one succeed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }
    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }
    public class PurchaseEventArgs { public Product purchasedProduct; }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }
    public interface IGooglePlayConfiguration { void SetPublicKey(string key); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public T Configure<T>() => (T)(object)new Store(null);
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    class Store : IStoreController, IExtensionProvider, IGooglePlayConfiguration, IAppleExtensions
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();
        public Store(IStoreListener listener) { this.listener = listener; }
        public void SetPublicKey(string key) { }
        public T GetExtension<T>() => (T)(object)this;
        /// <summary>
        /// Always reports failure without restoring anything, unlike Unity IAP, which restores past
        /// purchases from the store.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(false);
        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.approved)
            {
                UnityPurchasing.approved = false;
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }

    public static class UnityPurchasing
    {
        internal static bool approved;
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            store.products.all.AddRange(builder.products.Select(d => new Product { definition = d }));
            // Calls OnInitialized at once and never OnInitializeFailed, unlike Unity IAP, which
            // answers later from the store.
            listener.OnInitialized(store, store);
        }
        // For tests only: the next purchase is paid.
        public static void ApproveNextPurchase() => approved = true;
    }
}
