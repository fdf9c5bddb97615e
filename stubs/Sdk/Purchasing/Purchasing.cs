// Plain stand-in for Unity IAP (UnityEngine.Purchasing), playing a Google Play store with nobody to pay.
// UnityPurchasing.Initialize answers at once: the builder's products, with the prices the host registered
// in StoreCatalogue (a product the catalogue lacks is unavailable, as one the store does not know; none
// known: OnInitializeFailed(NoProductsAvailable)). Every purchase answers unpaid: OnPurchaseFailed with
// PaymentDeclined. Only a test may switch the store to paid (FakeStore.AnswerPaidForTests); then
// InitiatePurchase hands ProcessPurchase a Google-style receipt, see FakeStore. Answers come at once (the
// real store answers later), and an exception in the game's listener is logged, not thrown to the caller.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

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
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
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

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>Store-specific ids of a product: store name -> id in that store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) byStore[store] = id;
        }

        internal string ForStore(string store)
        {
            string id;
            return byStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        /// <summary>The product's id in Google Play (the store this stand-in plays).</summary>
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        /// <summary>The receipt of this product's last purchase, null before one.</summary>
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> list;

        internal ProductCollection(List<Product> products)
        {
            list = products;
        }

        public Product[] all { get { return list.ToArray(); } }

        /// <summary>The product with this id (or this store-specific id), else null.</summary>
        public Product WithID(string id)
        {
            return list.FirstOrDefault(p => p.definition.id == id) ?? list.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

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
            string storeId = storeIDs == null ? null : storeIDs.ForStore(GooglePlay.Name);
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeId ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition d in builder.products)
            {
                StoreCatalogue.Entry entry = StoreCatalogue.Find(d.storeSpecificId);
                products.Add(entry == null
                    ? new Product(d, new ProductMetadata(string.Empty, string.Empty, string.Empty, string.Empty, 0m), false)
                    : new Product(d, new ProductMetadata(entry.PriceString, d.storeSpecificId, string.Empty, entry.CurrencyCode, entry.Price), true));
            }
            if (!products.Any(p => p.availableToPurchase))
            {
                Debug.Log("IAP: no product of the " + products.Count + " asked for is in the store catalogue");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Debug.Log("IAP: initialized with " + string.Join(", ", products.Select(p =>
                p.definition.id + (p.availableToPurchase ? " " + p.metadata.localizedPriceString : " (unavailable)"))));
            var store = new FakeStore.Controller(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store's catalogue: the products Google Play would know, with their localized prices. The host
    /// registers them before the game initializes purchasing (IAPManager.Start, in the Logo scene).
    /// </summary>
    public static class StoreCatalogue
    {
        internal class Entry
        {
            public string PriceString;
            public string CurrencyCode;
            public decimal Price;
        }

        static readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

        /// <summary>The app's package name written into purchase receipts.</summary>
        public static string PackageName = "com.example.zzangmaker";

        /// <summary>
        /// Registers (or replaces) a product by its Google Play id, e.g. SetPrice("coin_1", "₩1,200").
        /// The numeric price is read from the string's digits ('.' as decimal point).
        /// </summary>
        public static void SetPrice(string productId, string localizedPriceString, string isoCurrencyCode = "KRW")
        {
            if (productId == null) throw new ArgumentNullException("productId");
            string digits = new string((localizedPriceString ?? string.Empty).Where(c => char.IsDigit(c) || c == '.').ToArray());
            decimal price;
            decimal.TryParse(digits, NumberStyles.Number, CultureInfo.InvariantCulture, out price);
            entries[productId] = new Entry { PriceString = localizedPriceString ?? string.Empty, CurrencyCode = isoCurrencyCode, Price = price };
        }

        public static void Clear()
        {
            entries.Clear();
        }

        internal static Entry Find(string productId)
        {
            Entry e;
            return productId != null && entries.TryGetValue(productId, out e) ? e : null;
        }
    }

    /// <summary>
    /// The store's side of purchases. It answers every purchase unpaid (PaymentDeclined) unless a test has
    /// called AnswerPaidForTests(true). A paid purchase hands ProcessPurchase the product with a Google
    /// Play-style receipt (Unity IAP's layout):
    ///   {"Store":"GooglePlay","TransactionID":TOKEN,"Payload":"{\"json\":PURCHASE,\"signature\":SIG}"}
    /// where PURCHASE is the purchase data as a JSON string:
    ///   {"orderId":"GPA.dddd-dddd-dddd-ddddd","packageName":StoreCatalogue.PackageName,"productId":SKU,
    ///    "purchaseTime":ms since 1970,"purchaseState":0,"developerPayload":PAYLOAD,"purchaseToken":TOKEN}
    /// PAYLOAD is the payload given to InitiatePurchase ("" without one), purchaseState 0 means purchased,
    /// and SIG is Base64 of the SHA-256 of PURCHASE (a stand-in: no key signs it).
    /// </summary>
    public static class FakeStore
    {
        static bool answerPaid;

        /// <summary>Every purchase asked for and how the store answered, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>The receipts of the paid purchases, in order.</summary>
        public static readonly List<string> Receipts = new List<string>();

        /// <summary>
        /// FOR TESTS ONLY: true makes the store answer purchases paid, false (the default) unpaid. Nothing in
        /// the game, the host or its settings calls this; only a test's own code may.
        /// </summary>
        public static void AnswerPaidForTests(bool paid)
        {
            answerPaid = paid;
        }

        internal static void ResetState()
        {
            answerPaid = false;
            Log.Clear();
            Receipts.Clear();
        }

        internal class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Controller(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                InitiatePurchase(product, string.Empty);
            }

            public void InitiatePurchase(Product product, string payload)
            {
                if (product == null || !product.availableToPurchase)
                {
                    Answer(product, "unavailable", PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!answerPaid)
                {
                    Answer(product, "unpaid", PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                string token;
                string receipt = MakeReceipt(product, payload ?? string.Empty, out token);
                product.receipt = receipt;
                product.transactionID = token;
                Receipts.Add(receipt);
                Record("purchase " + product.definition.storeSpecificId + " answered paid: " + receipt);
                FakeStore.Deliver(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }

            void Answer(Product product, string how, PurchaseFailureReason reason)
            {
                Record("purchase " + (product == null ? "(no product)" : product.definition.storeSpecificId) + " answered " + how + " (" + reason + ")");
                FakeStore.Deliver(() => listener.OnPurchaseFailed(product, reason));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ? (T)(object)this : default(T);
            }

            /// <summary>Nothing to restore: the game's products are consumables.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null) callback(true);
            }
        }

        /// <summary>
        /// Calls the game's listener the way the store's own event loop would: an exception thrown there is
        /// logged, not thrown back into the code that asked for the purchase.
        /// </summary>
        internal static void Deliver(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Record(string line)
        {
            Log.Add(line);
            Debug.Log("IAP: " + line);
        }

        static string MakeReceipt(Product product, string payload, out string token)
        {
            token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_');
            string order = "GPA." + Digits(4) + "-" + Digits(4) + "-" + Digits(4) + "-" + Digits(5);
            string purchase = MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                { "orderId", order },
                { "packageName", StoreCatalogue.PackageName },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "developerPayload", payload },
                { "purchaseToken", token }
            });
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(purchase)));
            string googlePayload = MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                { "json", purchase },
                { "signature", signature }
            });
            return MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                { "Store", GooglePlay.Name },
                { "TransactionID", token },
                { "Payload", googlePayload }
            });
        }

        static string Digits(int n)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < n; i++) sb.Append((char)('0' + RandomNumberGenerator.GetInt32(10)));
            return sb.ToString();
        }
    }
}
