// Stand-in for the app store's billing service that Unity IAP (UnityEngine.Purchasing) talks to.
// It lists the products that the game's configuration names, priced in the currency of the store
// account's country, and answers each request a second of frames later. Every purchase fails unpaid
// and a restore restores nothing: only a test's own call (UnityEngine.StandIn.Billing.MarkPaidForTest)
// can give the player's store account a paid product. Each request prints a [billing] line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>Whether a bought product is used up (consumable) or kept for good (non-consumable).</summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    /// <summary>Why the store refused a purchase.</summary>
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    /// <summary>A product as the store lists it.</summary>
    public class Product
    {
        public string id;
        public ProductType type;
        public string localizedPriceString;
        public string isoCurrencyCode;
    }

    /// <summary>The store's billing: product list, purchases and restores.</summary>
    public static class BillingService
    {
        private const int ANSWER_FRAMES = 30;

        private static readonly Dictionary<string, Product> s_Products = new Dictionary<string, Product>();
        private static readonly List<(int frame, Action answer)> s_Pending = new List<(int, Action)>();

        static BillingService()
        {
            StandIn.Engine.BeforeFrame += AnswerDueRequests;
        }

        /// <summary>The locale of the store on this device ("fr_FR"): its country is the store
        /// account's, and prices are written as that locale writes them. The host sets it from --locale.</summary>
        public static string StoreLocale { get; set; } = "en_US";

        /// <summary>The store account's country ("FR").</summary>
        public static string StoreCountry
        {
            get { return StoreLocale.Substring(StoreLocale.LastIndexOf('_') + 1); }
        }

        /// <summary>Lists the given products at their prices, in the store country's currency.</summary>
        public static Product[] ListProducts(IEnumerable<(string id, ProductType type, decimal price)> definitions)
        {
            var culture = new CultureInfo(StoreLocale.Replace('_', '-'));
            string currency = new RegionInfo(StoreCountry).ISOCurrencySymbol;
            foreach (var definition in definitions)
            {
                s_Products[definition.id] = new Product
                {
                    id = definition.id,
                    type = definition.type,
                    localizedPriceString = definition.price.ToString("C", culture),
                    isoCurrencyCode = currency
                };
            }
            StandIn.Engine.Print("[billing] products: " + string.Join(", ", s_Products.Values.Select(p => p.id + " " + p.localizedPriceString)));
            return s_Products.Values.ToArray();
        }

        /// <summary>Asks the player to pay for a product: paid only if a test marked it so, else declined.</summary>
        public static void Purchase(string productId, Action<Product> paid, Action<Product, PurchaseFailureReason> failed)
        {
            s_Products.TryGetValue(productId, out Product product);
            bool isPaid = StandIn.Billing.IsPaid(productId);
            Later(() =>
            {
                StandIn.Engine.Print("[billing] purchase " + productId + (isPaid ? ": paid" : ": failed (PaymentDeclined)"));
                if (isPaid)
                {
                    paid(product);
                }
                else
                {
                    failed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        /// <summary>Gives back the ids of the listed non-consumables that the store account has paid for.</summary>
        public static void RestoreTransactions(Action<string[]> restored)
        {
            string[] ids = s_Products.Values.Where(p => p.type == ProductType.NonConsumable && StandIn.Billing.IsPaid(p.id)).Select(p => p.id).ToArray();
            Later(() =>
            {
                StandIn.Engine.Print("[billing] restore: " + (ids.Length == 0 ? "nothing to restore" : string.Join(", ", ids)));
                restored(ids);
            });
        }

        private static void Later(Action answer)
        {
            s_Pending.Add((Time.frameCount + ANSWER_FRAMES, answer));
        }

        private static void AnswerDueRequests()
        {
            foreach (var request in s_Pending.Where(r => r.frame <= Time.frameCount).ToArray())
            {
                s_Pending.Remove(request);
                request.answer();
            }
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>A test's hold on the billing stand-in; nothing in the game, the host or a data file calls it.</summary>
    public static class Billing
    {
        // The paid products of each store account; a data folder (Application.persistentDataPath) is a device and its account.
        private static readonly Dictionary<string, HashSet<string>> s_Paid = new Dictionary<string, HashSet<string>>();

        /// <summary>For tests only: the store account of the current data folder has paid for the product.</summary>
        public static void MarkPaidForTest(string productId)
        {
            if (!s_Paid.TryGetValue(Application.persistentDataPath, out HashSet<string> paid))
            {
                s_Paid[Application.persistentDataPath] = paid = new HashSet<string>();
            }
            paid.Add(productId);
        }

        internal static bool IsPaid(string productId)
        {
            return s_Paid.TryGetValue(Application.persistentDataPath, out HashSet<string> paid) && paid.Contains(productId);
        }
    }
}
