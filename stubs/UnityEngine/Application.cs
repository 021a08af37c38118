// Stand-in for Unity's Application: the data folder, the language, URLs (logged: there is no
// browser here), Quit and the old scene-loading calls.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".vrgame");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
            internal set
            {
                dataPath = value;
                if (value != null)
                    Directory.CreateDirectory(value);
            }
        }

        /// <summary>
        /// Always English here, whatever the machine's setting, while Unity reports the device's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get { return World.loadedScene; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Driver.quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return World.RequestLoad(levelName, true);
        }
    }
}
