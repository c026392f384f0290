using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Tutorial highlight of an upgrade button, switched on and off by the button; it pulses while
    /// shown.
    /// </summary>
    public class ButtonUpgradeTuto : MonoBehaviour
    {
        private void OnEnable()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.DOScale(1.1f, .4f).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnDisable()
        {
            transform.DOKill();
        }
    }
}
