// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in, not a store. It initialises with every
// product available at the price the host gives it, and every purchase fails as declined, unless a test's own call to
// FakeStore.ApproveNextPurchase makes it approve one, with a receipt signed by this process's own store key. It keeps
// what it sold for the rest of the process, across relaunches (Engine.Reset), and hands it back on a later launch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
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
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Connects to the stand-in store on the next frame and reports back to the listener.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore(listener, builder.products);
            var owner = new GameObject("UnityPurchasing");
            owner.AddComponent<StoreConnection>().Connect(store);
        }

        class StoreConnection : MonoBehaviour
        {
            FakeStore store;
            public void Connect(FakeStore s) { store = s; Invoke("Connected", 0f); }
            void Connected()
            {
                if (FakeStore.unavailable) store.listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                else store.listener.OnInitialized(store, store);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>The billing stand-in: answers unpaid. Only a test's own call approves a purchase or takes the store down.</summary>
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static readonly ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        static string approvedReceiptFor, handedReceipt;
        static readonly Dictionary<string, string> sold = new Dictionary<string, string>();
        static readonly Dictionary<string, decimal> catalogue = new Dictionary<string, decimal>();
        internal static bool unavailable;
        internal readonly IStoreListener listener;
        public ProductCollection products { get; private set; }

        static FakeStore() { Engine.reset += () => { approvedReceiptFor = handedReceipt = null; unavailable = false; }; }

        internal FakeStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection();
            foreach (ProductDefinition d in definitions)
                products.all.Add(new Product
                {
                    definition = d, availableToPurchase = true, receipt = sold.TryGetValue(d.id, out string receipt) ? receipt : null,
                    metadata = new ProductMetadata { localizedPriceString = catalogue.TryGetValue(d.id, out decimal usd) ? usd.ToString("$0.00", CultureInfo.InvariantCulture) : null }
                });
        }

        /// <summary>The host: the product's price in US dollars in the store's catalogue.</summary>
        public static void SetPrice(string productId, decimal usd) { catalogue[productId] = usd; }

        /// <summary>Test only: the store forgets what it sold, as a new customer's store would.</summary>
        public static void ForgetSales() { sold.Clear(); }

        /// <summary>Test only: the next purchase of this product is approved by the store, with its signed receipt or,
        /// to try the game's validation, with the receipt the test hands in.</summary>
        public static void ApproveNextPurchase(string productId, string receipt = null)
        {
            approvedReceiptFor = productId;
            handedReceipt = receipt;
        }
        /// <summary>Test only: the store cannot be reached when the game initialises it.</summary>
        public static void MakeUnavailable() { unavailable = true; }

        public void InitiatePurchase(Product product)
        {
            if (approvedReceiptFor != product.definition.id)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = sold[product.definition.id] = handedReceipt ?? Receipt(product.definition.id);
            approvedReceiptFor = handedReceipt = null;
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        static string Receipt(string productId)
        {
            string payload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "productId", productId }, { "packageName", Application.identifier },
                { "orderId", Guid.NewGuid().ToString() }, { "purchaseTime", DateTime.UtcNow.ToString("o") }
            });
            string signature = Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(payload), HashAlgorithmName.SHA256));
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "Payload", payload }, { "Signature", signature } });
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in products.all.Where(p => p.hasReceipt)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            callback(true);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
    }

    /// <summary>Checks a receipt's signature against the store's public key (the tangle data) and the app's identifier.</summary>
    public class CrossPlatformValidator
    {
        readonly byte[] googlePublicKey;
        readonly string appId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey;
            appId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            try
            {
                var receipt = JsonSerializer.Deserialize<Dictionary<string, string>>(unityIAPReceipt);
                string payload = receipt["Payload"];
                using (ECDsa verifier = ECDsa.Create())
                {
                    verifier.ImportSubjectPublicKeyInfo(googlePublicKey, out _);
                    if (!verifier.VerifyData(Encoding.UTF8.GetBytes(payload), Convert.FromBase64String(receipt["Signature"]), HashAlgorithmName.SHA256))
                        throw new IAPSecurityException("Invalid signature");
                }
                var data = JsonSerializer.Deserialize<Dictionary<string, string>>(payload);
                if (data["packageName"] != appId) throw new IAPSecurityException("Invalid bundle id");
                return new IPurchaseReceipt[]
                {
                    new GooglePlayReceipt { productID = data["productId"], transactionID = data["orderId"], purchaseDate = DateTime.Parse(data["purchaseTime"]).ToUniversalTime() }
                };
            }
            catch (IAPSecurityException) { throw; }
            catch (Exception e) { throw new IAPSecurityException("Invalid receipt: " + e.Message); }
        }
    }

    /// <summary>Generated by Unity IAP's obfuscator in a real project: here, the stand-in store's public key.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() { return UnityEngine.Purchasing.FakeStore.key.ExportSubjectPublicKeyInfo(); }
    }

    /// <summary>Generated by Unity IAP's obfuscator in a real project: the Apple root certificate, unused on Android.</summary>
    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
