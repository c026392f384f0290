using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// A piece of level with its feature and its items.
    /// </summary>
    public class LevelPortion : MonoBehaviour
    {
        public PortionFeature PORTION_FEATURE;

        public IEnumerable<Item> getLevelPortionItems()
        {
            return GetComponentsInChildren<Item>(true);
        }

        /// <summary>
        /// Hands this portion to its end markers, so that leaving one queues this portion.
        /// </summary>
        public void InitPortion()
        {
            foreach (var end in GetComponentsInChildren<PortionEnd>(true))
            {
                end.SetMyPortion(this);
            }
        }
    }
}
