// Stand-in for Unity's Physics: raycasts against collider boxes, and each fixed step the trigger
// and collision messages of overlapping colliders where one side has a Rigidbody or a
// CharacterController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            touching.Clear();
        }

        static List<Collider> AllColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in World.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                    {
                        Collider col = c as Collider;
                        if (col != null && col.Usable)
                            list.Add(col);
                    }
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 min, max;
                // Every collider is tested as its axis-aligned world box, so spheres and capsules
                // can be hit where their box has corners, unlike Unity, which tests the real
                // shape.
                c.WorldBounds(out min, out max);
                float distance;
                if (HitBox(ray, min, max, out distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) };
                }
            }
            return found;
        }

        /// <summary>Slab test; a ray that starts inside a box does not hit it, as in Unity.</summary>
        static bool HitBox(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmin < 0)
                return false;
            distance = (float)tmin;
            return true;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            const float e = 1e-4f;
            return aMin.x < bMax.x - e && bMin.x < aMax.x - e && aMin.y < bMax.y - e && bMin.y < aMax.y - e
                && aMin.z < bMax.z - e && bMin.z < aMax.z - e;
        }

        /// <summary>
        /// A CharacterController counts as a body here, so it also receives OnCollisionEnter and
        /// OnCollisionExit with solid colliders; Unity reports a controller's hits only through
        /// OnControllerColliderHit.
        /// </summary>
        static bool IsBody(Collider c)
        {
            return c is CharacterController || c.attachedRigidbody != null;
        }

        static bool Solid(Collider c, Collider self)
        {
            return !c.isTrigger && c != self && !c.transform.IsChildOfOrSame(self.transform);
        }

        /// <summary>A solid collider the controller now overlaps above its step height.</summary>
        internal static bool Blocked(CharacterController cc, float stepOffset)
        {
            Vector3 min, max;
            cc.WorldBounds(out min, out max);
            foreach (Collider c in AllColliders())
            {
                if (!Solid(c, cc))
                    continue;
                Vector3 cMin, cMax;
                c.WorldBounds(out cMin, out cMax);
                if (Overlap(min, max, cMin, cMax) && cMax.y > min.y + stepOffset)
                    return true;
            }
            return false;
        }

        /// <summary>The highest solid top under the controller within its step and this drop.</summary>
        internal static bool FloorBelow(CharacterController cc, Vector3 min, Vector3 max, float drop, out float floor)
        {
            floor = float.NegativeInfinity;
            foreach (Collider c in AllColliders())
            {
                if (!Solid(c, cc))
                    continue;
                Vector3 cMin, cMax;
                c.WorldBounds(out cMin, out cMax);
                bool across = min.x < cMax.x && cMin.x < max.x && min.z < cMax.z && cMin.z < max.z;
                if (across && cMax.y <= min.y + cc.stepOffset && cMax.y >= min.y - drop && cMax.y > floor)
                    floor = cMax.y;
            }
            return !float.IsNegativeInfinity(floor);
        }

        /// <summary>Sends Enter, Stay and Exit for the pairs that started, go on or ended touching.</summary>
        internal static void Step()
        {
            List<Collider> all = AllColliders();
            Vector3[] min = new Vector3[all.Count], max = new Vector3[all.Count];
            bool[] body = new bool[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                all[i].WorldBounds(out min[i], out max[i]);
                body[i] = IsBody(all[i]);
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!body[i])
                    continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || (body[j] && j < i))
                        continue;
                    if (Overlap(min[i], max[i], min[j], max[j]))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
                Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (KeyValuePair<Collider, Collider> pair in touching)
                if (!now.Contains(pair) && pair.Key.Usable && pair.Value.Usable)
                    Send(pair, "Exit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string phase)
        {
            Collider a = pair.Key, b = pair.Value;
            bool trigger = a.isTrigger || b.isTrigger;
            // Collision pairs get Enter and Exit but never Stay in this stub, whereas Unity sends
            // OnCollisionStay for every step that two colliders stay in contact.
            if (!trigger && phase == "Stay")
                return;
            Notify(a, b, trigger, phase);
            if (a.Usable && b.Usable)
                Notify(b, a, trigger, phase);
        }

        static void Notify(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? (object)other : new Collision(other);
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy)
                        Messages.Call(c, message, arg, true);
        }
    }
}
