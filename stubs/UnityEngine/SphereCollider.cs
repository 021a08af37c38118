// Stand-in for Unity's SphereCollider, taken as the box around the sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = Vector3.one * radius;
        }
    }
}
