// Stand-in for Unity IAP (UnityEngine.Purchasing): every purchase fails and nothing is owned, unless a test adds it to StoreStandIn.bought.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(new ProductDefinition(id, type)));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id, ProductType type)
        {
            // The product type is dropped in this stub; Unity IAP keeps it as
            // ProductDefinition.type.
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// localizedPrice is always 0 and isoCurrencyCode always null in this stub; Unity IAP fills
        /// both from the store.
        /// </summary>
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        // A Google Play shaped receipt while the product is owned, else null.
        public string receipt
        {
            get
            {
                if (!StoreStandIn.bought.Contains(definition.id))
                {
                    return null;
                }
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(new { productId = definition.id, purchaseState = 0 });
                string payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { json = json, signature = "" });
                return Newtonsoft.Json.JsonConvert.SerializeObject(new { Store = "StoreStandIn", TransactionID = definition.id, Payload = payload });
            }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product WithID(string id)
        {
            return _products.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreStandIn store = new StoreStandIn(listener, builder.products);
            // OnInitialized runs at once, inside Initialize, in this stub. Unity IAP calls it
            // later, once the store has answered.
            listener.OnInitialized(store, store);
        }
    }

    public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // The products owned: only tests add to it; no start, setting or command does.
        public static readonly HashSet<string> bought = new HashSet<string>();

        private readonly IStoreListener _listener;
        private readonly List<Product> _products;

        internal StoreStandIn(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            _products = products;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (bought.Contains(product.definition.id))
            {
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in _products)
            {
                if (bought.Contains(product.definition.id))
                {
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            }
            // The callback always gets true here, even with nothing owned; Unity IAP passes false
            // when the Apple restore fails.
            callback(true);
        }
    }
}
