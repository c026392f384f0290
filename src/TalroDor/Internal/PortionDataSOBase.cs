/*
 * Scriptable asset pairing a level portion with its recorded times.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal
{
    public class PortionDataSOBase : ScriptableObject
    {

        [SerializeField] public LevelPortion portion;
        [SerializeField] public List<float> chronos = new List<float>();

        /// <summary>
        /// Average of chronos: [10, 20, 30] gives 20, and an empty list returns 0 instead of
        /// dividing by zero.
        /// </summary>
        public float chrono
        {
            get
            {
                float result = 0;
                for (int i = 0; i < chronos.Count; i++)
                {
                    result += chronos[i];
                }

                if (chronos.Count > 0)
                {
                    return result / chronos.Count;
                }

                return result;
            }
        }
    }
}
