// Stand-in for Unity's Component: what every component of a GameObject shares.
namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal virtual void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        /// <summary>
        /// In Unity every component sits on a GameObject, but here a component that is not yet
        /// attached keeps its own name.
        /// </summary>
        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }
    }
}
