// Stand-in for Unity's Renderer: enabled, and its material (material gives this renderer its own
// copy, sharedMaterial the shared one). Nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        Material own;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; own = null; }
        }

        public Material material
        {
            get
            {
                if (own == null && shared != null)
                {
                    own = new Material(shared);
                    shared = own;
                }
                return own;
            }
            set { shared = own = value; }
        }
    }
}
