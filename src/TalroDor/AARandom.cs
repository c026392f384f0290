using System.Collections.Generic;
using UnityEngine;

namespace TalroDor
{
    /// <summary>
    /// Random helpers on the engine's generator, so a seed set there makes them repeatable.
    /// </summary>
    public static class AARandom
    {
        /// <summary>
        /// A whole number from 0 to 100; the key names what the draw is for.
        /// </summary>
        public static int GetRandom100(string key)
        {
            return Random.Range(0, 101);
        }

        public static float RandomValue()
        {
            return Random.Range(0f, 1f);
        }

        public static float RandomRange(float min, float max)
        {
            return Random.Range(min, max);
        }

        /// <summary>
        /// Shuffles the list in place.
        /// </summary>
        public static void Shuffle<T>(List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
