/*
 * Asset for the wheel's appearance: a target pixel width, radial offsets for slices, icons and
 * texts, and colors. Slices cycle through sliceColor by index, so it needs at least one entry.
 */
namespace TalraTia.Tech.WheelOfFortune
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "WheelOfFortuneVisual", menuName = "TalraTia/Wheel of fortune/Visual")]
    public class WheelOfFortuneVisualData : ScriptableObject
    {
        public float sizeInPixel;

        public float sliceOffset;

        public float sliceIconsOffset;

        public float sliceTextsOffset;

        public Color backgroundColor;

        public Color outterBorderColor;

        public Color cursorColor;

        public Color[] sliceColor;
    }
}
