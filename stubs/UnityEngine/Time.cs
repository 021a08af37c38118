// Stand-in for Unity's Time: virtual time, advanced by the driver one frame of 1/60 s at a time,
// scaled by timeScale; fixed steps of 0.02 s.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 1f / 60f;
        static double now;
        static double fixedNow;
        static double levelLoadedAt;
        static bool inFixedStep;
        static float frameDelta;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        internal static double timeAsDouble { get { return now; } }
        internal static double fixedTimeAsDouble { get { return fixedNow; } }

        public static float time { get { return inFixedStep ? (float)fixedNow : (float)now; } }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        /// <summary>
        /// Not smoothed in this stub: it is just this frame's scaled delta, where Unity averages
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return frameDelta; } }

        public static float timeSinceLevelLoad { get { return (float)(now - levelLoadedAt); } }

        internal static void Reset()
        {
            now = fixedNow = levelLoadedAt = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            frameDelta = 0f;
            inFixedStep = false;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = FrameLength * timeScale;
            now += frameDelta;
        }

        internal static void BeginFixedStep()
        {
            fixedNow += fixedDeltaTime;
            inFixedStep = true;
        }

        internal static void EndFixedStep()
        {
            inFixedStep = false;
        }

        internal static void LevelLoaded()
        {
            levelLoadedAt = now;
        }
    }
}
