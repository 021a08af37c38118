// Stand-in for Unity's LayerMask: a bit per layer, to and from int.
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }

        public static implicit operator LayerMask(int bits) { LayerMask m = new LayerMask(); m.mask = bits; return m; }
    }
}
