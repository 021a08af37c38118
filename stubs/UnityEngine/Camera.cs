// Stand-in for Unity's Camera: its culling mask; RenderToCubemap draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        public bool RenderToCubemap(Cubemap cubemap)
        {
            return cubemap != null;
        }
    }
}
