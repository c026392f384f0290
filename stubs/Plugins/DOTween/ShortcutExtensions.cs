// Stand-in for DOTween's ShortcutExtensions (DG.Tweening; the plug-in is not available here): the
// Transform shortcuts the game calls, which change the real position, scale and rotation, kill by
// target, and the time scale of a tween. Each shortcut's tween has the receiver as its target.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, Vector3Ops.instance, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return MakeAxis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, Vector3Ops.instance, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return MakeAxis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return MakeAxis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, Vector3Ops.instance, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return MakeAxis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return MakeAxis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        /// <summary>Rotates to the given euler angles (world): Fast the short way, FastBeyond360 by the full difference, the AxisAdd modes by the given angles more.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        /// <summary>As DORotate, on the local rotation.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        /// <summary>Pushes the scale by punch and lets it swing back to where it was, vibrato times, the swings fading out.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 baseScale = Vector3.zero;
            var t = Make(target, FloatOps.instance, () => 0f, k =>
            {
                float swing = k >= 1f ? 0f : (float)Math.Sin(k * Math.Max(vibrato, 1) * Math.PI);
                if (swing < 0f) swing *= Mathf.Clamp01(elasticity);
                target.localScale = baseScale + punch * (swing * (1f - k));
            }, 1f, duration);
            t.onStartup = () => baseScale = target.localScale;
            t.easeType = Ease.Linear;
            return t;
        }

        /// <summary>Moves along the waypoints, from the position the target has when the tween starts.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            var options = new PathOptions(path, pathType, resolution);
            var t = Make(target, FloatOps.instance, () => 0f, k => target.position = options.Evaluate(k), 1f, duration);
            t.onStartup = () => options.Setup(target.position);
            return t;
        }

        /// <summary>Kills the tweens whose target is this component (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        /// <summary>Tweens a tween's own timeScale.</summary>
        public static Tweener DOTimeScale(this Tween target, float endValue, float duration)
        {
            return Make(target, FloatOps.instance, () => target.timeScale, x => target.timeScale = x, endValue, duration);
        }

        internal static TweenerCore<T> Make<T>(object target, ValueOps<T> ops, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            var t = DOTween.Register(new TweenerCore<T>(ops, getter, setter, endValue, duration));
            t.target = target;
            return t;
        }

        /// <summary>Tweens one axis (0 x, 1 y) of the vector that get and set reach.</summary>
        static Tweener MakeAxis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return Make(target, FloatOps.instance, () => axis == 0 ? get().x : get().y, x =>
            {
                Vector3 v = get();
                if (axis == 0) v.x = x;
                else v.y = x;
                set(v);
            }, endValue, duration);
        }

        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            TweenerCore<Vector3> t;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                // Tweens the angles added to the rotation the target had at start.
                Quaternion baseLocal = Quaternion.identity, baseWorld = Quaternion.identity;
                t = Make(target, Vector3Ops.instance, () => Vector3.zero, x =>
                {
                    if (mode == RotateMode.LocalAxisAdd) target.localRotation = baseLocal * Quaternion.Euler(x);
                    else target.rotation = Quaternion.Euler(x) * baseWorld;
                }, endValue, duration);
                t.onStartup = () =>
                {
                    baseLocal = target.localRotation;
                    baseWorld = target.rotation;
                };
                return t;
            }
            t = Make(target, Vector3Ops.instance, () => local ? target.localEulerAngles : target.eulerAngles, x =>
            {
                if (local) target.localEulerAngles = x;
                else target.eulerAngles = x;
            }, endValue, duration);
            if (mode == RotateMode.Fast)
            {
                t.onChange = c =>
                {
                    if (c.isRelative) return;
                    Vector3 d = c.changeValue;
                    c.changeValue = new Vector3(Mathf.DeltaAngle(0f, d.x), Mathf.DeltaAngle(0f, d.y), Mathf.DeltaAngle(0f, d.z));
                };
            }
            return t;
        }
    }
}
