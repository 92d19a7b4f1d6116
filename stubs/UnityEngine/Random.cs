// Stand-in for UnityEngine.Random: random numbers in a range.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Values come from System.Random, not from Unity's generator, so sequences differ from
        /// Unity's.
        /// </summary>
        private static readonly System.Random _random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }
}
