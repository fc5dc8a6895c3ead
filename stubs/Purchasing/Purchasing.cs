// Stand-in for Unity's store (UnityEngine.Purchasing). Billing is not rebuilt: the store answers
// unpaid. Initialize answers OnInitialized on the next frame; every purchase ends in
// OnPurchaseFailed on the next frame (PaymentDeclined, or ProductUnavailable for an id that was
// not added); restore answers false. Nothing here calls ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class AmazonApps { public const string Name = "AmazonAppStore"; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController { void InitiatePurchase(string productId); }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public Product(string id, ProductType type) { definition = new ProductDefinition { id = id, type = type }; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    /// <summary>Store ids by store name: { { id, store }, ... }.</summary>
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, string store) { ids[store] = id; }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        public readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// Unity's builder uses storeIDs to give the product its id on each store, but this one
        /// ignores them, so a purchase is matched only by the id passed first.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new GameObject("UnityPurchasing").AddComponent<Store>();
            store.listener = listener;
            store.products = builder.products;
            store.Later(() => listener.OnInitialized(store, store));
        }
    }

    class Store : MonoBehaviour, IStoreController, IExtensionProvider, IAppleExtensions
    {
        public IStoreListener listener;
        public List<Product> products;
        readonly List<Action> answers = new List<Action>();

        public void Later(Action answer) { answers.Add(answer); }

        void Update()
        {
            var due = answers.ToArray();
            answers.Clear();
            foreach (var answer in due)
                answer();
        }

        public void InitiatePurchase(string productId)
        {
            var product = products.Find(p => p.definition.id == productId);
            if (product == null)
                Later(() => listener.OnPurchaseFailed(new Product(productId, ProductType.Consumable), PurchaseFailureReason.ProductUnavailable));
            else
                Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        /// <summary>
        /// This calls back at once, inside the call, whereas Unity's Apple extension answers later,
        /// once the App Store replies. The callback therefore runs before RestoreTransactions
        /// returns.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}
