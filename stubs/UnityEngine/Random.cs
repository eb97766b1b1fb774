// Stand-in for Unity's Random: seeded, so a run repeats.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random random = new System.Random(0);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        internal static void Reset()
        {
            random = new System.Random(0);
        }
    }
}
