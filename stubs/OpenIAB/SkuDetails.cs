// Stand-in for OpenIAB's SkuDetails: a SKU the store offers.
namespace OnePF
{
    public class SkuDetails
    {
        public string Sku { get; internal set; }
    }
}
