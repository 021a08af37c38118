// Stand-in for Unity's Collider: an enabled flag, isTrigger and world bounds (an axis-aligned box).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest parent, if any.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        /// <summary>The box in local space: center and half size.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 half)
        {
            center = Vector3.zero;
            half = Vector3.one * 0.5f;
        }

        /// <summary>The world box around the local box as placed, turned and scaled.</summary>
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c, h;
            LocalBox(out c, out h);
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                Vector3 p = transform.TransformPoint(c + corner);
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }

        internal bool Usable { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }
}
