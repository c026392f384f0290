// Stand-in for UnityEngine.Time (the Unity engine is not available here). EngineLoop advances it
// by a fixed frame time, so realtimeSinceStartup is the phone's simulated clock.
namespace UnityEngine
{
    public static class Time
    {
        static double s_Time, s_UnscaledTime, s_FixedTime, s_LevelLoadTime;
        static float s_DeltaTime, s_UnscaledDeltaTime;
        static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3f;
        public static int frameCount { get; private set; }

        public static float time { get { return (float)timeAsDouble; } }
        public static double timeAsDouble { get { return inFixedStep ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        /// <summary>
        /// Unity reads this from the real clock, so it changes even within one frame; here it is
        /// the sum of the unscaled frame times, which stays the same for the whole frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            s_UnscaledDeltaTime = frameTime;
            s_UnscaledTime += frameTime;
            s_DeltaTime = Mathf.Min(frameTime, maximumDeltaTime) * timeScale;
            s_Time += s_DeltaTime;
        }

        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_FixedTime + fixedDeltaTime > s_Time + 1e-9) return false;
            s_FixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep() { inFixedStep = false; }

        internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = s_LevelLoadTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
            frameCount = 0;
        }
    }
}
