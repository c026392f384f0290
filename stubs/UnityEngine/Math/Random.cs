// Stand-in for UnityEngine.Random (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    // A xorshift128 generator. The sequence starts from a fixed seed, so that runs repeat;
    // InitState (or the obsolete seed setter) restarts it.
    public static class Random
    {
        private static uint s0, s1, s2, s3;
        private static int currentSeed;

        static Random()
        {
            InitState(0);
        }

        [Obsolete("Use InitState.")]
        public static int seed
        {
            get => currentSeed;
            set => InitState(value);
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included.
        private static float NextFloat() => (NextUInt() >> 8) / 16777215f;

        // A float in [minInclusive, maxInclusive].
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * NextFloat();
        }

        // An int in [minInclusive, maxExclusive); minInclusive when both are equal.
        // When maxExclusive is the smaller, the result is in (maxExclusive, minInclusive].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            long span = (long)maxExclusive - minInclusive;
            long offset = NextUInt() % (uint)Math.Abs(span);
            return (int)(span > 0 ? minInclusive + offset : minInclusive - offset);
        }
    }
}
