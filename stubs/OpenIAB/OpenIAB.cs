// Stand-in for OpenIAB (namespace OnePF), the store's billing. It answers unpaid: billing is
// reported not supported at init, the inventory holds no purchases and a purchase fails ("Item
// Already Owned", naming the SKU, when the inventory holds it, as the store refuses). Only a
// test's own call (SetBillingSupported, SetNextPurchaseSucceeds, AddOwned) changes that.
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB
    {
        static bool billingSupported;
        static bool nextPurchaseSucceeds;
        static readonly List<string> owned = new List<string>();

        /// <summary>Test hook: whether init reports billing supported.</summary>
        public static void SetBillingSupported(bool supported)
        {
            billingSupported = supported;
        }

        /// <summary>Test hook: the next purchase succeeds instead of failing.</summary>
        public static void SetNextPurchaseSucceeds()
        {
            nextPurchaseSucceeds = true;
        }

        /// <summary>Test hook: the inventory holds a purchase of this SKU.</summary>
        public static void AddOwned(string sku)
        {
            owned.Add(sku);
        }

        internal static void Reset()
        {
            billingSupported = false;
            nextPurchaseSucceeds = false;
            owned.Clear();
        }

        public static void init(Options options)
        {
            Debug.Log("OpenIAB.init");
            if (billingSupported)
                OpenIABEventManager.BillingSupported();
            else
                OpenIABEventManager.BillingNotSupported("Billing not supported");
        }

        public static void queryInventory(string[] skus)
        {
            if (!billingSupported)
            {
                OpenIABEventManager.QueryInventoryFailed("Billing not supported");
                return;
            }
            Inventory inventory = new Inventory();
            foreach (string sku in skus)
            {
                inventory.AddSku(new SkuDetails { Sku = sku });
                if (owned.Contains(sku))
                    inventory.AddPurchase(new Purchase { Sku = sku });
            }
            OpenIABEventManager.QueryInventorySucceeded(inventory);
        }

        public static void purchaseProduct(string sku)
        {
            if (billingSupported && owned.Contains(sku))
            {
                OpenIABEventManager.PurchaseFailed(7, "Unable to buy item " + sku + " (response: 7:Item Already Owned)");
                return;
            }
            if (billingSupported && nextPurchaseSucceeds)
            {
                nextPurchaseSucceeds = false;
                owned.Add(sku);
                OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
                return;
            }
            OpenIABEventManager.PurchaseFailed(6, "Purchase failed: " + sku);
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (purchase == null || !owned.Remove(purchase.Sku))
            {
                OpenIABEventManager.ConsumeFailed("Item not owned");
                return;
            }
            OpenIABEventManager.ConsumeSucceeded(purchase);
        }
    }
}
