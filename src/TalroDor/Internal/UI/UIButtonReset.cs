using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Optional reset button of the success panel (useResetButton); its click is wired in the scene.
    /// </summary>
    public class UIButtonReset : MonoBehaviour
    {
        /// <summary>
        /// Pops it in from zero after 0.2 s; the panel has already activated it and its parent.
        /// </summary>
        public void Show()
        {
            transform.DOKill();
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, .5f).SetDelay(.2f).SetEase(Ease.OutBack);
        }
    }
}
