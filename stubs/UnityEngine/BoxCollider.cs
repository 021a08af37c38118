// Stand-in for Unity's BoxCollider: a box of size around center.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = size * 0.5f;
        }
    }
}
