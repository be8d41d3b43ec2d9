// Stand-in for Unity's UnityEngine.Random (engine not available here): a seeded generator, reseeded by Host.Reset
// so runs and tests repeat.
namespace UnityEngine
{
    public static class Random
    {
        private const int Seed = 12345;
        private static System.Random rng = new System.Random(Seed);

        internal static void HostReset()
        {
            rng = new System.Random(Seed);
        }

        // In [0, 1], both ends included.
        public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }

        // max excluded (min when the range is empty).
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        // max included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
