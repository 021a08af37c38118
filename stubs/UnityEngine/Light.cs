// Stand-in for Unity's Light, state only: intensity and colour.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }
}
