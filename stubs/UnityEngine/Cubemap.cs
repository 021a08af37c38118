// Stand-in for Unity's Cubemap: a texture a camera renders into (nothing is drawn here).
namespace UnityEngine
{
    public class Cubemap : Texture
    {
    }
}
