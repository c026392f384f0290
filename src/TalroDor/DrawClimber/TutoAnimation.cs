using System;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A tutorial hint over the drawing plane: it pops in, and shrinks away before DrawingManager
    /// removes it. Its tweens run on unscaled time, as drawing slows Time.timeScale.
    /// </summary>
    public class TutoAnimation : MonoBehaviour
    {
        [SerializeField] private float showDuration = 0.3f;
        [SerializeField] private float hideDuration = 0.2f;

        private Vector3 _shownScale;

        /// <summary>
        /// The prefab's scale is the shown size; the hint starts hidden at zero scale.
        /// </summary>
        public void Init()
        {
            _shownScale = transform.localScale;
            transform.localScale = Vector3.zero;
        }

        public void ShowAnimation()
        {
            transform.DOKill();
            transform.DOScale(_shownScale, showDuration).SetEase(Ease.OutBack).SetUpdate(true);
        }

        /// <summary>
        /// onDone runs once the hint has shrunk to nothing; a show still running is cut short.
        /// </summary>
        public void HideAnimation(Action onDone)
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, hideDuration).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() => onDone?.Invoke());
        }

        private void OnDestroy()
        {
            transform.DOKill();
        }
    }
}
