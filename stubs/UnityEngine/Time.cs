// Stand-in for Unity's UnityEngine.Time (engine not available here).
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        // Sums kept in double so that many small steps add up exactly enough.
        static double scaledSum;
        static double levelSum;
        static double unscaledSum;

        // Set by the loop (EngineHost.Frame).
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)scaledSum; } }
        public static float unscaledTime { get { return (float)unscaledSum; } }
        public static float timeSinceLevelLoad { get { return (float)levelSum; } }
        public static float realtimeSinceStartup { get { return (float)unscaledSum; } }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedTime
        {
            get { return time; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            scaledSum = 0d;
            levelSum = 0d;
            unscaledSum = 0d;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            scale = 1f;
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            fixedDeltaTime = step;
            scaledSum += (double)step * scale;
            levelSum += (double)step * scale;
            unscaledSum += step;
        }
    }
}
