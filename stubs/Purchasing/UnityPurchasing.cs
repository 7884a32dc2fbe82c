// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service, not rebuilt. It comes up at
// once and answers unpaid: a purchase is declined and a restore finds nothing. Only a test's own
// call to StandInStore makes a purchase go through or gives the account a product to restore.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreExtension
    {
    }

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
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_Products = new List<Product>();

        public Product WithID(string id)
        {
            return m_Products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Definitions.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The store comes up at once with the configured products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener);
            foreach (ProductDefinition definition in builder.m_Definitions)
            {
                store.products.m_Products.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata { localizedPriceString = StandInStore.Price }
                });
            }
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The device's store account.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>The price every product shows.</summary>
        public const string Price = "$0.99";

        /// <summary>A test's own switch: the next purchase is paid.</summary>
        public static bool PayNextPurchase;

        /// <summary>The products this account owns, which a restore reports; a paid purchase adds one.</summary>
        public static readonly HashSet<string> OwnedProducts = new HashSet<string>();

        private readonly IStoreListener m_Listener;

        internal StandInStore(IStoreListener listener)
        {
            m_Listener = listener;
        }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            if (!PayNextPurchase)
            {
                EngineHost.Print("Store: purchase of " + product.definition.id + " declined (unpaid)");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            PayNextPurchase = false;
            OwnedProducts.Add(product.definition.id);
            EngineHost.Print("Store: purchase of " + product.definition.id + " paid");
            m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        /// <summary>
        /// Reports each owned product through ProcessPurchase, then whether there was any.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            List<Product> owned = products.m_Products.FindAll(p => OwnedProducts.Contains(p.definition.id));
            EngineHost.Print("Store: restore found " + owned.Count + " product(s)");
            foreach (Product product in owned)
                m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            callback(owned.Count > 0);
        }
    }
}
