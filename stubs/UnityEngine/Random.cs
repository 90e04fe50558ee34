// Stand-in for Unity's UnityEngine.Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random();

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); }
        }

        // min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min..max-1: the maximum is excluded.
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return _rng.Next(min, max);
        }
    }
}
