// Stand-in for OpenIAB's Purchase: the SKU bought.
namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; internal set; }

        public override string ToString()
        {
            return "Purchase " + Sku;
        }
    }
}
