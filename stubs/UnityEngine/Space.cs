// Stand-in for Unity's Space: rotations relative to the object or to the world.
namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }
}
