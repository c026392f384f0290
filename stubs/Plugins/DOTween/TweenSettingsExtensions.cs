// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening; the plug-in is
// not available here): the fluent settings, the Sequence builders and the control calls. Settings
// that shape a tween's timeline (loops, delay, relative, speed, From) only apply before it starts;
// calls on a null or dead tween do nothing.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.customEase = customEase;
            return t;
        }

        /// <summary>-1 loops for ever; Restart loops by default.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!CanSet(t)) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!CanSet(t)) return t;
            t.delay = delay;
            t.delayComplete = delay <= 0f;
            return t;
        }

        /// <summary>The end value is added to the start value, read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (!CanSet(t)) return t;
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>The duration becomes a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (!CanSet(t)) return t;
            t.isSpeedBased = isSpeedBased;
            return t;
        }

        /// <summary>True: runs on unscaled time, whatever Time.timeScale is.</summary>
        public static T SetUpdate<T>(this T t, bool ignoreTimeScale) where T : Tween
        {
            return SetUpdate(t, UpdateType.Normal, ignoreTimeScale);
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.updateType = updateType;
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>The target jumps to the given value now and the tween goes back to the current one.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (!CanSet(t)) return t;
            t.SetFrom();
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onUpdate = action;
            return t;
        }

        /// <summary>Called at the end of each loop.</summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onStepComplete = action;
            return t;
        }

        /// <summary>Called after the last loop; the tween is then killed.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (CanSet(s) && CanNest(t)) s.Add(s.duration, t, null);
            return s;
        }

        /// <summary>At the same time as the last thing added.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (CanSet(s) && CanNest(t)) s.Add(s.LastStart, t, null);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (CanSet(s) && CanNest(t)) s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (CanSet(s)) s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (CanSet(s) && callback != null) s.Add(s.duration, null, callback);
            return s;
        }

        static bool CanSet(Tween t)
        {
            return t != null && t.active && !t.startupDone;
        }

        static bool CanNest(Tween t)
        {
            return CanSet(t) && t.sequence == null;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (a tween nested in a Sequence can't be killed on its own).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.CompleteTween(true);
            t.KillTween();
        }

        /// <summary>Sends the tween to its end and calls OnComplete (no effect with infinite loops); withCallbacks also fires a Sequence's inner callbacks.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active) return;
            t.CompleteTween(withCallbacks);
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        /// <summary>Seconds of one loop, or of all loops (infinite with infinite loops), delay excluded.</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            return includeLoops ? (float)t.FullDuration() : t.duration;
        }
    }
}
