using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// How collected items fly to their counter. ItemParticlesAnimator works on a copy that holds
    /// the id of the item flying.
    /// </summary>
    [CreateAssetMenu(fileName = "ItemAnimationData", menuName = "TalraTia/Items/Animation Data")]
    public class ItemAnimationData : ScriptableObject
    {
        public int itemId;
        public float duration = 0.8f;
        public float delayBetweenParticles = 0.05f;
        public float spread = 100f;
    }
}
