// Stand-in for Unity's Transform: the parent and child tree, local and world position, rotation
// and scale; world values follow the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the scales axis by axis and ignores the parents' rotations, which Unity's
            // lossyScale takes into account.
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            World.ChangeTree(this, () =>
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = newParent;
                if (newParent != null)
                    newParent.children.Add(this);
                if (worldPositionStays)
                {
                    position = pos;
                    rotation = rot;
                    Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                    localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
            });
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        /// <summary>Turns by the angles about its own axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers);
        }

        internal bool IsChildOfOrSame(Transform other)
        {
            for (Transform t = this; t != null; t = t.parent)
                if (t == other)
                    return true;
            return false;
        }

        /// <summary>This object and every object under it, parents first.</summary>
        internal List<GameObject> TreeObjects()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list);
            return list;
        }

        void Collect(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform child in children)
                child.Collect(list);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
