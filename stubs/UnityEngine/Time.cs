// Stand-in for Unity's UnityEngine.Time: the host's frames make the time; deltaTime is
// timeScale / targetFrameRate (60 when unset) and real time grows by one frame's length.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        private static float FrameLength
        {
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
        }

        public static float deltaTime { get { return timeScale * FrameLength; } }
        public static float unscaledDeltaTime { get { return FrameLength; } }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = 0;
            unscaledTime = 0;
            realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }
}
