// Stand-in for DOTween's DOVirtual (DG.Tweening; the plug-in is not available here): tweens with
// no target, a delayed call and a virtual float.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>Calls back once the delay has passed, on unscaled time unless told otherwise (DOTween's default).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnComplete(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale);
        }

        /// <summary>Tweens a float from one value to another, handing each new value to the callback.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, x => value = x, to, duration).OnUpdate(() => onVirtualUpdate(value));
        }
    }
}
