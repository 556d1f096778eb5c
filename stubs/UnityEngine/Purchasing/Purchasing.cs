// Stand-in for the store (the in-app purchasing types that IAPManager names). There is no store here:
// every purchase is refused as unpaid, unless a test's own call has set StandInStore.Pays.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            // OnInitialized is called at once, on the caller's stack; Unity IAP initializes
            // asynchronously and may report OnInitializeFailed instead.
            listener.OnInitialized(store, store);
        }
    }

    // The store's controller and extensions in one.
    public class StandInStore : IStoreController, IExtensionProvider
    {
        // Set by a test's own call only: purchases are then paid.
        public static bool Pays;
        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (Pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
