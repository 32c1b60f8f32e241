// Stand-in for Unity IAP (UnityEngine.Purchasing, the legacy IStoreListener API), and the namespace Stores
// that is named next to it. No store can be reached here: initialising answers on a later frame with the
// products the game added (no store catalogue, so no localized price), every purchase is answered unpaid
// (PaymentDeclined) and a restore finds nothing owned, each on a later frame as a store answers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled,
        PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;

        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance()
        {
            return s_Instance ?? (s_Instance = new StandardPurchasingModule());
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules passed in are ignored. In Unity IAP they choose the store that
            // purchasing talks to.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        /// <summary>
        /// Product here holds only its definition and metadata. The Unity IAP class also has
        /// receipt, transaction id and availability members, which are absent.
        /// </summary>
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        /// <summary>
        /// Internal here, unlike the public WithID of Unity IAP; a missing id gives null.
        /// </summary>
        internal Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public abstract class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.m_Products.ConvertAll(d => new Product(d)).ToArray();
            Debug.Log("[IAP stand-in] initialize with " + products.Length + " products");
            StandInStorePump.Later(() =>
            {
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var store = new StandInStoreController(listener, new ProductCollection(products));
                listener.OnInitialized(store, store);
            });
        }
    }

    internal class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener m_Listener;

        public ProductCollection products { get; private set; }

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            Debug.Log("[IAP stand-in] purchase " + productId + ": " + (product == null ? "unknown product" : "unpaid"));
            StandInStorePump.Later(() =>
            {
                m_Listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[IAP stand-in] restore: nothing owned");
            StandInStorePump.Later(() => callback(true));
        }
    }

    /// <summary>Runs the store's answers on a later frame, from a hidden object's Update.</summary>
    internal class StandInStorePump : MonoBehaviour
    {
        private static StandInStorePump s_Pump;
        private static readonly List<KeyValuePair<int, Action>> s_Pending = new List<KeyValuePair<int, Action>>();
        private static int s_Tick;

        public static void Later(Action answer)
        {
            if (s_Pump == null)
            {
                s_Pending.Clear();
                GameObject go = new GameObject("[UnityIAP]");
                s_Pump = go.AddComponent<StandInStorePump>();
                Object.DontDestroyOnLoad(go);
            }
            s_Pending.Add(new KeyValuePair<int, Action>(s_Tick, answer));
        }

        private void Update()
        {
            // An answer queued at tick t runs once the tick has moved past t: always on a later frame.
            int now = s_Tick++;
            var due = s_Pending.FindAll(p => p.Key < now);
            s_Pending.RemoveAll(p => p.Key < now);
            foreach (var p in due)
            {
                p.Value();
            }
        }
    }
}

namespace Stores
{
    internal static class NamespaceAnchor { }
}
