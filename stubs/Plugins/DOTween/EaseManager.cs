// Stand-in for DOTween's easing (DG.Tweening; the plug-in is not available here): the standard
// Penner equations over a normalized time, or the tween's custom ease function.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased value at time out of duration (0 to 1).</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (customEase != null) return customEase(time, duration, overshootOrAmplitude, period);
            return Evaluate(easeType, duration > 0f ? time / duration : 1f, overshootOrAmplitude, period);
        }

        const float HalfPi = (float)(Math.PI / 2), Pi = (float)Math.PI, TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased progress of the tween at normalized time t (0 to 1).</summary>
        internal static float Evaluate(Tween t, float time)
        {
            if (t.customEase != null)
            {
                return t.duration > 0f ? t.customEase(time * t.duration, t.duration, t.overshootOrAmplitude, t.period) : t.customEase(time, 1f, t.overshootOrAmplitude, t.period);
            }
            return Evaluate(t.easeType, time, t.overshootOrAmplitude, t.period);
        }

        internal static float Evaluate(Ease ease, float t, float s, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Pi * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -0.5f * ((2f * t - 1f) * (2f * t - 3f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic: t *= 2f; if (t < 1f) return 0.5f * t * t * t; t -= 2f; return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InOutQuart: t *= 2f; if (t < 1f) return 0.5f * t * t * t * t; t -= 2f; return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InOutQuint: t *= 2f; if (t < 1f) return 0.5f * t * t * t * t * t; t -= 2f; return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (float)Math.Pow(2, 10 * (t - 1f));
                    return 0.5f * (2f - (float)Math.Pow(2, -10 * (t - 1f)));
                case Ease.InCirc: return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
                case Ease.InElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return -Wave(t - 1f, 10f * (t - 1f), s, p > 0f ? p : 0.3f);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return Wave(t, -10f * t, s, p > 0f ? p : 0.3f) + 1f;
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    if (p <= 0f) p = 0.45f;
                    t = 2f * t - 1f;
                    if (t < 0f) return -0.5f * Wave(t, 10f * t, s, p);
                    return 0.5f * Wave(t, -10f * t, s, p) + 1f;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) * 0.5f : OutBounce(2f * t - 1f) * 0.5f + 0.5f;
                default: return -t * (t - 2f); // Unset: DOTween's default ease, OutQuad
            }
        }

        // a * 2^power * sin((u - shift) * 2pi / p): the decaying wave of the elastic eases, a the
        // amplitude (at least 1) and p the period.
        static float Wave(float u, float power, float a, float p)
        {
            float shift;
            if (a < 1f)
            {
                a = 1f;
                shift = p / 4f;
            }
            else
            {
                shift = p / TwoPi * (float)Math.Asin(1f / a);
            }
            return a * (float)Math.Pow(2, power) * (float)Math.Sin((u - shift) * TwoPi / p);
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
