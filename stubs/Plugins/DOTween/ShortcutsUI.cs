// Stand-in for DOTween's UI module, DOTweenModuleUI (DG.Tweening; the plug-in is not available
// here): the CanvasGroup, Image and Text shortcuts the game calls, which change the real alpha,
// fill and colour. The game also calls DOTweenModuleUI.DOFade(text, ...) as a static method.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, FloatOps.instance, () => target.alpha, x => target.alpha = x, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        /// <summary>The end value is clamped to 0..1.</summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, FloatOps.instance, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        /// <summary>Tweens the alpha of a graphic's colour (the TextMesh Pro shortcuts use it too).</summary>
        internal static Tweener FadeGraphic(Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, FloatOps.instance, () => target.color.a, x =>
            {
                Color c = target.color;
                c.a = x;
                target.color = c;
            }, endValue, duration);
        }
    }
}
