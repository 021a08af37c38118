// Stand-in for Unity's SceneManager: LoadScene builds the registered scene at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            World.RequestLoad(sceneName, false);
        }
    }
}
