// Stand-in for Unity IAP (UnityEngine.Purchasing; no store here): purchases answer unpaid unless a test switches to paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public enum ProductType
    {
        NonConsumable = 1,
        Subscription,
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool s_Paid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var ids = new List<string>();
            foreach (ProductDefinition definition in builder.m_Products)
            {
                ids.Add(definition.id + " (" + definition.type + ")");
            }
            Console.WriteLine("[store] initialize: " + ids.Count + " products: " + string.Join(", ", ids));
            listener.OnInitialized(new StoreController(listener, builder.m_Products), new ExtensionProvider());
        }

        // For tests only (nothing in the game or the start calls it): true makes purchases succeed.
        public static void SetPaidForTests(bool paid)
        {
            s_Paid = paid;
        }
    }

    internal class ExtensionProvider : IExtensionProvider
    {
    }

    internal class StoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;
        private readonly List<ProductDefinition> m_Products;

        public StoreController(IStoreListener listener, List<ProductDefinition> products)
        {
            m_Listener = listener;
            m_Products = new List<ProductDefinition>(products);
        }

        public void InitiatePurchase(string productId)
        {
            Console.WriteLine("[store] purchase asked: " + productId);
            ProductDefinition definition = m_Products.Find(p => p.id == productId);
            if (definition == null)
            {
                Console.WriteLine("[store] unavailable: " + productId);
                m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.NonConsumable)), PurchaseFailureReason.ProductUnavailable);
            }
            else if (!UnityPurchasing.s_Paid)
            {
                Console.WriteLine("[store] declined (unpaid): " + productId);
                m_Listener.OnPurchaseFailed(new Product(definition), PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                Console.WriteLine("[store] paid: " + productId);
                m_Listener.ProcessPurchase(new PurchaseEventArgs(new Product(definition)));
            }
        }
    }
}
