// Stand-in for Unity's UnityEngine.Time: a virtual clock advanced by EngineLoop (engine stand-in, see README).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static double timeD, unscaledD;
        internal static float delta, unscaledDelta;
        static float scale = 1f;

        public static float time => (float)timeD;
        public static float deltaTime => delta;
        public static float unscaledTime => (float)unscaledD;
        public static float unscaledDeltaTime => unscaledDelta;
        /// <summary>
        /// Follows the virtual unscaled clock here, not the real time since startup as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
        public static float fixedDeltaTime { get; set; } = FrameSeconds;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            delta = unscaledDelta = 0;
            scale = 1f;
            fixedDeltaTime = FrameSeconds;
            frameCount = 0;
        }
    }
}
