// Stand-in for DOTween's static class (DG.Tweening; the plug-in is not available here): global
// settings, DOTween.To / Sequence / Kill, and the loop that plays every tween on the engine's
// ticks: Normal tweens after Update, Late ones after LateUpdate, Fixed ones in each fixed step.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Multiplies the time of every tween, scaled or not.</summary>
        public static float timeScale = 1f;
        public static bool debugMode;
        public static bool debugStoreTargetId;
        public static bool showUnityEditorReport;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        /// <summary>The root tweens (nested ones are played by their Sequence), in creation order.</summary>
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.onFixedUpdate += () => Tick(UpdateType.Fixed);
            EngineLoop.onUpdate += () => Tick(UpdateType.Normal);
            EngineLoop.onLateUpdate += () => Tick(UpdateType.Late);
            EngineLoop.onReset += Reset;
        }

        /// <summary>Nothing to set up here: the tween loop starts with the first tween.</summary>
        public static void Init()
        {
        }

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float>(FloatOps.instance, getter, setter, endValue, duration));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Register(new TweenerCore<Vector3>(Vector3Ops.instance, getter, setter, endValue, duration));
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        /// <summary>Kills the tweens whose target is the given object (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            if (targetOrId == null) return count;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequence != null || !ReferenceEquals(t.target, targetOrId)) continue;
                if (complete) t.CompleteTween(true);
                t.KillTween();
                count++;
            }
            return count;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        // A tween created during the tick waits for the next one; a tween put in a Sequence leaves
        // the list (the Sequence plays it). A tween whose target was destroyed is killed without
        // callbacks, as DOTween's safe mode does. Time that does not move (a paused
        // Time.timeScale for a scaled tween) leaves the tween untouched.
        static void Tick(UpdateType type)
        {
            int count = tweens.Count;
            for (int i = 0; i < count && i < tweens.Count; i++)
            {
                var t = tweens[i];
                if (!t.active || t.sequence != null || t.updateType != type) continue;
                if (t.TargetDestroyed)
                {
                    t.KillTween();
                    continue;
                }
                float dt = type == UpdateType.Fixed ? Time.fixedDeltaTime : t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                dt *= timeScale * t.timeScale;
                if (dt > 0f) t.Advance(dt);
            }
            tweens.RemoveAll(t => !t.active || t.sequence != null);
        }

        static void Reset()
        {
            foreach (var t in tweens) t.KillTween();
            tweens.Clear();
            timeScale = 1f;
            debugMode = debugStoreTargetId = showUnityEditorReport = false;
            logBehaviour = LogBehaviour.ErrorsOnly;
        }
    }
}
