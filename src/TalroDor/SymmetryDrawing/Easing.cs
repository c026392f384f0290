/*
 * Turns a time fraction into eased progress and uses it to interpolate between two floats. Ease
 * clamps t and passes it to Evaluate, which picks a formula by EaseType. The four power families
 * share PowerIn, PowerOut and PowerInOut with exponents 2 to 5, and all three bounce forms are
 * built from BounceOut. Linear has no case of its own, so it falls to the default and returns t
 * unchanged.
 */
using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    /// <summary>
    /// The usual easing curves. Each maps 0 to 0 and 1 to 1; Back and Elastic overshoot on the
    /// way.
    /// </summary>
    public static class Easing
    {
        /// <summary>
        /// Overshoot of the Back eases. With this value, BackIn dips to about -0.1 near t = 0.42
        /// before climbing to 1.
        /// </summary>
        const float BACK = 1.70158f;
        /// <summary>
        /// The Back constant enlarged by 1.525 for BackInOut, whose two halves each cover half the
        /// range in half the time.
        /// </summary>
        const float BACK_IN_OUT = BACK * 1.525f;
        /// <summary>
        /// Angular step of ElasticIn and ElasticOut. The sine argument grows by 10t times this, so
        /// one oscillation spans 0.3 of t.
        /// </summary>
        const float ELASTIC = 2f * Mathf.PI / 3f;
        /// <summary>
        /// In ElasticInOut the argument grows by 20t, so one oscillation spans 4.5 / 20 = 0.225 of
        /// t.
        /// </summary>
        const float ELASTIC_IN_OUT = 2f * Mathf.PI / 4.5f;

        /// <summary>
        /// The value between from and to at t (clamped to 0..1) along the curve; for example
        /// QuadIn from 0 to 10 at 0.5 gives 2.5.
        /// </summary>
        public static float Ease(EaseType type, float from, float to, float t)
        {
            // Only t is clamped, not the result, so Back and Elastic can still go outside from..to
            // partway through. When to is below from, the same curve runs downwards.
            return from + (to - from) * Evaluate(type, Mathf.Clamp01(t));
        }

        static float Evaluate(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.QuadIn: return PowerIn(t, 2);
                case EaseType.QuadOut: return PowerOut(t, 2);
                case EaseType.QuadInOut: return PowerInOut(t, 2);
                case EaseType.CubicIn: return PowerIn(t, 3);
                case EaseType.CubicOut: return PowerOut(t, 3);
                case EaseType.CubicInOut: return PowerInOut(t, 3);
                case EaseType.QuartIn: return PowerIn(t, 4);
                case EaseType.QuartOut: return PowerOut(t, 4);
                case EaseType.QuartInOut: return PowerInOut(t, 4);
                case EaseType.QuintIn: return PowerIn(t, 5);
                case EaseType.QuintOut: return PowerOut(t, 5);
                case EaseType.QuintInOut: return PowerInOut(t, 5);
                case EaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case EaseType.SineOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
                case EaseType.SineInOut: return -(Mathf.Cos(Mathf.PI * t) - 1f) * 0.5f;
                // Pow alone would give 2^-10, about 0.001, at t = 0, so this end is pinned to
                // exactly 0. ExpoOut pins 1 the same way.
                case EaseType.ExpoIn: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case EaseType.ExpoOut: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case EaseType.ExpoInOut:
                    // The ends are returned as given because at t = 0 the formula gives about
                    // 0.0005 instead of 0.
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) * 0.5f : (2f - Mathf.Pow(2f, -20f * t + 10f)) * 0.5f;
                case EaseType.CircIn: return 1f - Mathf.Sqrt(1f - t * t);
                case EaseType.CircOut: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case EaseType.CircInOut:
                    return t < 0.5f
                        ? (1f - Mathf.Sqrt(1f - 4f * t * t)) * 0.5f
                        : (Mathf.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) * 0.5f;
                case EaseType.BackIn: return (BACK + 1f) * t * t * t - BACK * t * t;
                case EaseType.BackOut: return 1f + (BACK + 1f) * Mathf.Pow(t - 1f, 3) + BACK * Mathf.Pow(t - 1f, 2);
                case EaseType.BackInOut:
                    return t < 0.5f
                        ? 4f * t * t * ((BACK_IN_OUT + 1f) * 2f * t - BACK_IN_OUT) * 0.5f
                        : (Mathf.Pow(2f * t - 2f, 2) * ((BACK_IN_OUT + 1f) * (2f * t - 2f) + BACK_IN_OUT) + 2f) * 0.5f;
                case EaseType.ElasticIn:
                    // The decaying wave misses the ends slightly (about -0.0005 at t = 0), so t =
                    // 0 and t = 1 are returned exactly.
                    if (t <= 0f || t >= 1f) return t;
                    return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * ELASTIC);
                case EaseType.ElasticOut:
                    if (t <= 0f || t >= 1f) return t;
                    // Example: at t = 0.5 this gives 2^-5 · sin(4.25 · 2π/3) + 1 = 0.03125 · 0.5 +
                    // 1 ≈ 1.016, still just above 1.
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * ELASTIC) + 1f;
                case EaseType.ElasticInOut:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f
                        ? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * ELASTIC_IN_OUT)) * 0.5f
                        : Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * ELASTIC_IN_OUT) * 0.5f + 1f;
                // The bounce is mirrored in time and height, so the small hops come first and the
                // big rise comes last.
                case EaseType.BounceIn: return 1f - BounceOut(1f - t);
                case EaseType.BounceOut: return BounceOut(t);
                case EaseType.BounceInOut:
                    // BounceIn is squeezed into the first half and BounceOut into the second. Both
                    // give 0.5 at t = 0.5, so the curve has no jump.
                    return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) * 0.5f : (1f + BounceOut(2f * t - 1f)) * 0.5f;
                default: return t;
            }
        }

        static float PowerIn(float t, int power)
        {
            return Mathf.Pow(t, power);
        }

        static float PowerOut(float t, int power)
        {
            return 1f - Mathf.Pow(1f - t, power);
        }

        /// <summary>
        /// The In curve squeezed into the first half and the Out curve into the second.
        /// </summary>
        static float PowerInOut(float t, int power)
        {
            // Example with power 2: t = 0.25 gives 0.5² · 0.5 = 0.125, and t = 0.75 gives 1 -
            // 0.125 = 0.875.
            return t < 0.5f ? Mathf.Pow(2f * t, power) * 0.5f : 1f - Mathf.Pow(2f - 2f * t, power) * 0.5f;
        }

        /// <summary>
        /// Four falling arcs, each lower than the last, the ball landing at 1.
        /// </summary>
        static float BounceOut(float t)
        {
            // n is d squared, so the first arc n·t² reaches exactly 1 at t = 1/d ≈ 0.364.
            const float n = 7.5625f;
            // d splits 0..1 at 1/d, 2/d and 2.5/d (about 0.364, 0.727 and 0.909) into the drop and
            // three rebounds.
            const float d = 2.75f;
            if (t < 1f / d) return n * t * t;
            // Each rebound is the same parabola, centred in its segment and lifted so it touches 1
            // at both ends. Here n · (0.5/d)² = 0.25 sits on top of 0.75.
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            // Last and lowest hop: its floor, 0.984375, is 1 - 1/64, after 1 - 1/4 and 1 - 1/16
            // for the earlier hops.
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
