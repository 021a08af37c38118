// Stand-in for Unity's RenderSettings: the scene's ambient light and fog, as values.
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// These are plain fields: unlike in Unity, setting them changes nothing on screen.
    /// </summary>
    public static class RenderSettings
    {
        public static Color ambientLight = Color.black;
        public static AmbientMode ambientMode = AmbientMode.Skybox;
        public static float ambientIntensity = 1f;
        public static bool fog;
        public static Color fogColor = Color.black;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;

        internal static void Reset()
        {
            ambientLight = Color.black;
            ambientMode = AmbientMode.Skybox;
            ambientIntensity = 1f;
            fog = false;
            fogColor = Color.black;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }
}
