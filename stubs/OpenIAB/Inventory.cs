// Stand-in for OpenIAB's Inventory: the purchases owned and the SKUs offered.
using System.Collections.Generic;

namespace OnePF
{
    public class Inventory
    {
        readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
        readonly List<SkuDetails> skus = new List<SkuDetails>();

        /// <summary>
        /// OpenIAB builds its Inventory from the store's JSON, but this stub is filled only through
        /// AddPurchase and AddSku.
        /// </summary>
        internal void AddPurchase(Purchase p) { purchases[p.Sku] = p; }

        internal void AddSku(SkuDetails s) { skus.Add(s); }

        public List<Purchase> GetAllPurchases() { return new List<Purchase>(purchases.Values); }

        public List<SkuDetails> GetAllAvailableSkus() { return new List<SkuDetails>(skus); }

        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return purchases.TryGetValue(sku, out p) ? p : null;
        }
    }
}
