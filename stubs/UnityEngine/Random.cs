// Stand-in for Unity's Random: Range with an int upper bound excluded and float bounds included,
// seeded through the driver.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random source = new System.Random(0);

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            double t = source.Next(0, 1 << 24) / (double)((1 << 24) - 1);
            return (float)(min + (max - min) * t);
        }
    }
}
