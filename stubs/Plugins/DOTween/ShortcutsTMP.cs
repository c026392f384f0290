// Stand-in for DOTween Pro's TextMesh Pro shortcuts (DG.Tweening; the plug-in is not available
// here): fade of the text's colour and scale of its transform, with the text as their target.
using DG.Tweening.Core;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTweenModuleUI.FadeGraphic(target, endValue, duration);
        }

        public static Tweener DOScale(this TMP_Text target, float endValue, float duration)
        {
            Transform t = target.transform;
            return ShortcutExtensions.Make(target, Vector3Ops.instance, () => t.localScale, x => t.localScale = x, new Vector3(endValue, endValue, endValue), duration);
        }
    }
}
