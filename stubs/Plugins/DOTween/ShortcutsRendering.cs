// Stand-in for DOTween's Material and Camera shortcuts (DG.Tweening; the plug-in is not available
// here): they change the real material colour and field of view.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Make(target, ColorOps.instance, () => target.color, x => target.color = x, endValue, duration);
        }

        /// <summary>Kills the tweens whose target is this material (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Make(target, FloatOps.instance, () => target.fieldOfView, x => target.fieldOfView = x, endValue, duration);
        }
    }
}
