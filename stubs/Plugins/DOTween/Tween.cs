// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening; the plug-in is not available
// here): a tween's settings, its clock (delay, loops, position) and the callbacks, played by the
// loop that DOTween.cs runs on the engine's ticks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Multiplies the time this tween advances by (Tween.DOTimeScale tweens it).</summary>
        public float timeScale = 1f;
        /// <summary>Time elapsed within the current loop, delay excluded.</summary>
        public float position;

        internal bool active = true;
        internal Sequence sequence;
        internal object target;
        internal UpdateType updateType;
        internal bool isIndependentUpdate;
        internal float delay, elapsedDelay;
        internal bool delayComplete;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal EaseFunction customEase;
        internal float overshootOrAmplitude = 1.70158f, period = 0f;
        internal bool isRelative, isSpeedBased;
        internal bool startupDone, playedOnce, isComplete;
        internal int completedLoops;
        internal double elapsed;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

        internal Tween Root { get { return sequence == null ? this : sequence.Root; } }

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>The whole length without delay; infinite with infinite loops.</summary>
        internal double FullDuration()
        {
            return loops < 0 ? double.PositiveInfinity : (double)duration * loops;
        }

        /// <summary>A root tween's tick: the delay first, then the tween's own time.</summary>
        internal void Advance(float dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            Goto(elapsed + dt, true, true);
        }

        /// <summary>
        /// Moves the tween to a time of its own timeline (delay excluded), renders the values and
        /// fires the callbacks passed: OnStart on the first run, OnUpdate, OnStepComplete for each
        /// loop ended, OnComplete after the last one (then a root tween is killed).
        /// </summary>
        internal void Goto(double to, bool callbacks, bool innerCallbacks)
        {
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup())
                {
                    Root.KillTween();
                    return;
                }
            }
            if (!playedOnce)
            {
                playedOnce = true;
                if (callbacks && !Invoke(onStart)) return;
            }
            double full = FullDuration();
            if (to > full) to = full;
            if (to < 0) to = 0;
            int fromLoops = completedLoops;
            float fromPosition = position;
            bool wasComplete = isComplete;
            // Within a microsecond of the end counts as the end (float times summed frame by frame).
            if (loops >= 0 && to >= full - 1e-6)
            {
                completedLoops = loops;
                position = duration;
                isComplete = true;
            }
            else if (duration <= 0f)
            {
                completedLoops++;
                position = 0f;
            }
            else
            {
                completedLoops = (int)(to / duration);
                position = (float)(to - completedLoops * (double)duration);
                isComplete = false;
            }
            elapsed = to;
            if (!Render(fromLoops, fromPosition, innerCallbacks)) return;
            if (!callbacks) return;
            if (!Invoke(onUpdate)) return;
            for (int i = fromLoops; i < completedLoops; i++)
            {
                if (!Invoke(onStepComplete)) return;
            }
            if (isComplete && !wasComplete)
            {
                if (!Invoke(onComplete)) return;
                if (sequence == null) KillTween();
            }
        }

        /// <summary>Calls a callback as DOTween's safe mode does (an exception is logged, not thrown); false once the tween is dead.</summary>
        internal bool Invoke(TweenCallback callback)
        {
            if (callback != null)
            {
                try { callback(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return Root.active;
        }

        /// <summary>Loop index and time in that loop of a clock state; the end of the last loop stays in that loop.</summary>
        internal void LoopAt(int loopsDone, float pos, out int loop, out float time)
        {
            if (loopsDone > 0 && pos >= duration && (loops < 0 || loopsDone >= loops))
            {
                loop = loopsDone - 1;
                time = duration;
            }
            else
            {
                loop = loopsDone;
                time = pos;
            }
        }

        internal void CompleteTween(bool innerCallbacks)
        {
            if (loops < 0 || sequence != null) return;
            delayComplete = true;
            Goto(FullDuration(), true, innerCallbacks);
        }

        internal virtual void KillTween()
        {
            if (sequence == null) active = false;
        }

        /// <summary>Captures the start values when the tween first runs; false if the target can't be read.</summary>
        internal abstract bool Startup();

        /// <summary>Applies the clock state reached (from the given previous one); false if the tween died on the way.</summary>
        internal abstract bool Render(int fromLoops, float fromPosition, bool innerCallbacks);
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SetFrom();
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        /// <summary>Places a nested tween (or a callback) at a time of the timeline.</summary>
        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            var item = new Item { start = at, tween = tween, callback = callback };
            if (tween != null)
            {
                tween.sequence = this;
                item.start += tween.delay;
                tween.delayComplete = true;
                duration = Math.Max(duration, item.start + tween.duration * Math.Max(tween.loops, 1));
            }
            else
            {
                duration = Math.Max(duration, at);
            }
            lastStart = at;
            int index = items.Count;
            while (index > 0 && items[index - 1].start > item.start) index--;
            items.Insert(index, item);
        }

        /// <summary>Where the last tween, callback or interval was placed (Join puts the next one there).</summary>
        internal float LastStart { get { return lastStart; } }

        internal void AddInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
        }

        internal override bool Startup() { return true; }

        internal override void KillTween()
        {
            base.KillTween();
            if (active) return;
            foreach (var item in items)
            {
                if (item.tween != null) item.tween.active = false;
            }
        }

        internal override bool Render(int fromLoops, float fromPosition, bool innerCallbacks)
        {
            LoopAt(fromLoops, fromPosition, out int loop, out float from);
            LoopAt(completedLoops, position, out int toLoop, out float to);
            while (loop < toLoop)
            {
                if (!Span(loop, from, duration, innerCallbacks)) return false;
                loop++;
                from = 0f;
                if (loopType != LoopType.Yoyo && !Rewind()) return false;
            }
            return Span(loop, from, to, innerCallbacks);
        }

        // Plays the timeline between two times of a loop, eased, backwards in the odd Yoyo loops.
        bool Span(int loop, float from, float to, bool callbacks)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            return Timeline(TimelineAt(from, back), TimelineAt(to, back), callbacks);
        }

        float TimelineAt(float time, bool back)
        {
            if (duration <= 0f) return 0f;
            float t = time / duration;
            return EaseManager.Evaluate(this, back ? 1f - t : t) * duration;
        }

        bool Timeline(float from, float to, bool callbacks)
        {
            if (to >= from)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    if (item.callback != null)
                    {
                        if (item.fired || item.start > to) continue;
                        item.fired = true;
                        if (callbacks && !Invoke(item.callback)) return false;
                    }
                    else if (item.start <= to || item.tween.startupDone)
                    {
                        if (!RenderItem(item, to, callbacks)) return false;
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var item = items[i];
                    if (item.callback != null)
                    {
                        if (!item.fired || item.start <= to) continue;
                        item.fired = false;
                        if (callbacks && !Invoke(item.callback)) return false;
                    }
                    else if (item.tween.startupDone)
                    {
                        if (!RenderItem(item, to, callbacks)) return false;
                    }
                }
            }
            return true;
        }

        bool RenderItem(Item item, float time, bool callbacks)
        {
            var tween = item.tween;
            if (tween.TargetDestroyed)
            {
                Root.KillTween();
                return false;
            }
            double local = Math.Min(Math.Max(time - item.start, 0.0), tween.duration * Math.Max(tween.loops, 1));
            if (tween.startupDone && local == tween.elapsed) return true;
            tween.Goto(local, callbacks, callbacks);
            return Root.active;
        }

        // Sends the nested tweens back to their start, last first, for a Restart loop.
        bool Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                item.fired = false;
                if (item.tween == null || !item.tween.startupDone) continue;
                if (item.tween.TargetDestroyed)
                {
                    Root.KillTween();
                    return false;
                }
                item.tween.Goto(0, false, false);
                if (!Root.active) return false;
            }
            return true;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Arithmetic of a tweened value type.</summary>
    internal abstract class ValueOps<T>
    {
        internal abstract T Add(T a, T b);
        internal abstract T Sub(T a, T b);
        internal abstract T Mul(T a, float k);
        internal abstract float Length(T a);
    }

    internal sealed class FloatOps : ValueOps<float>
    {
        internal static readonly FloatOps instance = new FloatOps();
        internal override float Add(float a, float b) { return a + b; }
        internal override float Sub(float a, float b) { return a - b; }
        internal override float Mul(float a, float k) { return a * k; }
        internal override float Length(float a) { return Math.Abs(a); }
    }

    internal sealed class Vector3Ops : ValueOps<Vector3>
    {
        internal static readonly Vector3Ops instance = new Vector3Ops();
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        internal override Vector3 Mul(Vector3 a, float k) { return a * k; }
        internal override float Length(Vector3 a) { return a.magnitude; }
    }

    internal sealed class ColorOps : ValueOps<Color>
    {
        internal static readonly ColorOps instance = new ColorOps();
        internal override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        internal override Color Sub(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        internal override Color Mul(Color a, float k) { return new Color(a.r * k, a.g * k, a.b * k, a.a * k); }
        internal override float Length(Color a) { return (float)Math.Sqrt(a.r * a.r + a.g * a.g + a.b * a.b + a.a * a.a); }
    }

    /// <summary>
    /// A tween of one value through a getter and a setter: start captured when it first runs
    /// (end made relative to it with SetRelative, swapped at once with From), Yoyo loops played
    /// backwards, Incremental loops adding the change each loop.
    /// </summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly ValueOps<T> ops;
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        internal T startValue, endValue, changeValue;
        bool isFrom;
        /// <summary>Run when the tween starts, before the start value is read (shortcuts capture their base state there).</summary>
        internal Action onStartup;
        /// <summary>Run once the change is known (the Fast rotation takes the short way there).</summary>
        internal Action<TweenerCore<T>> onChange;

        internal TweenerCore(ValueOps<T> ops, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            this.ops = ops;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void SetFrom()
        {
            try
            {
                T current = getter();
                startValue = isRelative ? ops.Add(current, endValue) : endValue;
                endValue = current;
                isFrom = true;
                setter(startValue);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target could not be read or set (" + e.Message + "), the tween is killed.");
                Root.KillTween();
            }
        }

        internal override bool Startup()
        {
            try
            {
                onStartup?.Invoke();
                if (!isFrom)
                {
                    startValue = getter();
                    if (isRelative) endValue = ops.Add(startValue, endValue);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target could not be read (" + e.Message + "), the tween is killed.");
                return false;
            }
            changeValue = ops.Sub(endValue, startValue);
            onChange?.Invoke(this);
            if (isSpeedBased)
            {
                float length = ops.Length(changeValue);
                duration = duration > 0f && length > 0f ? length / duration : 0f;
            }
            return true;
        }

        internal override bool Render(int fromLoops, float fromPosition, bool innerCallbacks)
        {
            LoopAt(completedLoops, position, out int loop, out float time);
            float t = duration > 0f ? time / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            float k = EaseManager.Evaluate(this, t);
            if (loopType == LoopType.Incremental) k += loop;
            try
            {
                setter(ops.Add(startValue, ops.Mul(changeValue, k)));
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target could not be set (" + e.Message + "), the tween is killed.");
                Root.KillTween();
                return false;
            }
            return true;
        }
    }
}
