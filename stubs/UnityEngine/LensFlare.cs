// Stand-in for Unity's LensFlare, state only: its brightness.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }
}
