namespace TalraTia.Tech.WheelOfFortune
{
    using UnityEngine;

    /// <summary>
    /// How the wheel spins: rotation full turns before stopping on the picked slice, over duration
    /// seconds, following curve (0 to 1 over the normalized time).
    /// </summary>
    [CreateAssetMenu(fileName = "WheelOfFortuneSequence", menuName = "TalraTia/Wheel of fortune/Sequence")]
    public class WheelOfFortuneSequenceData : ScriptableObject
    {
        public int rotation;

        public float duration;

        public AnimationCurve curve;
    }
}
