// Stand-in for Unity's UnityEngine.Time (engine not available here).
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that many small steps add up exactly enough.
        static double sum;

        // Set by the loop (EngineHost.Frame).
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)sum; } }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            deltaTime = 0f;
            sum = 0d;
            frameCount = 0;
        }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            sum += step;
        }
    }
}
