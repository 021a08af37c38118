// Stand-in for Unity's Texture: a name.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
