/*
 * Options asset for PanelMunition. poolCount is how many icons it pools, which is the largest
 * count Init can show.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu]
    public class PanelMunitionSettings : ScriptableObject
    {
        public bool usePanelMunition = false;
        public MunitionItem itemPrefab = null;
        public bool isFillImage;
        public int newMunitionWhenStepCompleted;
        public int poolCount = 20;
    }
}
