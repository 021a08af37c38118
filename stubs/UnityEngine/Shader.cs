// Stand-in for Unity's Shader: a name.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
