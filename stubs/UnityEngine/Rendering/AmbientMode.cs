// Stand-in for Unity's AmbientMode.
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox,
        Trilight,
        Flat,
        Custom
    }
}
