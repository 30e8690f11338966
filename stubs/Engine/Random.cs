// Stand-in for the Unity engine: Random (int Range max-exclusive, float Range and value max-inclusive).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        // [0, 1], both ends included.
        public static float value { get { return s_Random.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return s_Random.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            // Reversed bounds: (maxExclusive, minInclusive], as the engine does.
            return maxExclusive + 1 + s_Random.Next(minInclusive - maxExclusive);
        }
    }
}
