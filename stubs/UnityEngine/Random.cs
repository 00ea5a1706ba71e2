// Stand-in for Unity's UnityEngine.Random: one seedable System.Random; int Range excludes max, float Range includes both ends.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble is below 1; scale so that both ends can come out.
            double t = rng.Next(0, 16777217) / 16777216.0;
            return (float)(min + (max - min) * t);
        }

        public static float value { get { return Range(0f, 1f); } }
    }
}
