// Stand-in for the OpenIAB billing plug-in (OnePF), a billing service that is not rebuilt. init reports
// billing supported; a purchase answers unpaid unless a test's own call (MarkPaid) has marked that sku
// paid; queryInventory answers with the details a test has given (SetSkuDetails) and fails otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }
    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs, discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames, availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "google", STORE_YANDEX = "yandex", STORE_SLIDEME = "slideme";
    }

    public class SkuDetails { public string Price; }

    public class Purchase
    {
        public string Sku;
        public override string ToString() { return "Purchase " + Sku; }
    }

    public class Inventory
    {
        readonly Dictionary<string, SkuDetails> details;
        internal Inventory(Dictionary<string, SkuDetails> details) { this.details = details; }
        public SkuDetails GetSkuDetails(string sku) { SkuDetails d; return details.TryGetValue(sku, out d) ? d : null; }
        public override string ToString() { return "Inventory of " + details.Count; }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void QueryInventory(Inventory inventory, string error)
        {
            if (inventory != null) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
            else if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
        }
        internal static void Purchased(Purchase purchase, string error)
        {
            if (purchase != null) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
            else if (purchaseFailedEvent != null) purchaseFailedEvent(1, error);
        }
    }

    public static class OpenIAB
    {
        static readonly Dictionary<string, string> skuMap = new Dictionary<string, string>();
        static readonly HashSet<string> paid = new HashSet<string>();
        static readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();

        internal static void Reset() { skuMap.Clear(); paid.Clear(); details.Clear(); }
        /// <summary>Stand-in only: a test's own call marks the sku paid in the store.</summary>
        public static void MarkPaid(string sku) { paid.Add(sku); }
        /// <summary>Stand-in only: a test's own call gives the store's details of the sku.</summary>
        public static void SetSkuDetails(string sku, string price) { details[sku] = new SkuDetails { Price = price }; }

        /// <summary>
        /// storeName is ignored, so one store sku is kept per sku and a later mapping for any store
        /// replaces it; OpenIAB keeps a separate mapping for each store.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { skuMap[sku] = storeSku; }

        public static void init(Options options)
        {
            Debug.Log("OpenIAB init with stores " + string.Join(", ", options.availableStoreNames));
            // Billing is reported supported within init, whatever the options name; the real
            // plug-in first connects to a store and raises its event later.
            OpenIABEventManager.BillingSupported();
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (skuMap.ContainsKey(sku) && paid.Contains(skuMap[sku])) OpenIABEventManager.Purchased(new Purchase { Sku = sku }, null);
            else OpenIABEventManager.Purchased(null, "The purchase of " + sku + " was not paid");
        }

        public static void queryInventory(string[] inAppSkus)
        {
            // The inventory answered holds every sku given to SetSkuDetails, not only those asked
            // for.
            if (inAppSkus.All(details.ContainsKey)) OpenIABEventManager.QueryInventory(new Inventory(new Dictionary<string, SkuDetails>(details)), null);
            else OpenIABEventManager.QueryInventory(null, "No details for " + string.Join(", ", inAppSkus));
        }
    }
}
