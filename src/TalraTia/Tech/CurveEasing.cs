using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// Turns a DOTween ease into an AnimationCurve from (0, 0) to (1, 1), so a curve field can
    /// hold a standard ease.
    /// </summary>
    public static class CurveEasing
    {
        private const int Samples = 30;
        private const float Step = 0.0001f;
        private const float BackOvershoot = 1.70158f;

        /// <summary>
        /// Samples the ease at 31 evenly spaced keys, each with the slope of the ease there as its
        /// tangents.
        /// </summary>
        public static AnimationCurve GenerateAnimationCurve(Ease _ease)
        {
            Keyframe[] keys = new Keyframe[Samples + 1];
            for (int i = 0; i <= Samples; i++)
            {
                float t = (float)i / Samples;
                float before = Mathf.Max(0f, t - Step);
                float after = Mathf.Min(1f, t + Step);
                float slope = (Evaluate(_ease, after) - Evaluate(_ease, before)) / (after - before);
                keys[i] = new Keyframe(t, Evaluate(_ease, t), slope, slope);
            }
            return new AnimationCurve(keys);
        }

        private static float Evaluate(Ease _ease, float t)
        {
            return EaseManager.Evaluate(_ease, null, t, 1f, BackOvershoot, 0f);
        }
    }
}
