using System;
using DG.Tweening;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Fever button (FeverSettings.triggerFeverWithButton): hidden until the meter fills, then a
    /// click starts fever. Its click (OnClicked) is wired in the scene.
    /// </summary>
    public class ButtonFever : MonoBehaviour
    {
        public Image imageBorder, imageBack, imageRayon, imageIcon;

        private Action onClicked;

        /// <summary>
        /// Colours it from the settings and hides it. UIPanelFever also calls it after destroying
        /// the button when fever needs no button; a destroyed button does nothing.
        /// </summary>
        public void Setup(FeverSettings feverSettings)
        {
            if (!this)
            {
                return;
            }

            imageBorder.color = feverSettings.feverButtonBorderColor;
            imageBack.color = feverSettings.feverButtonBackColor;
            imageRayon.color = feverSettings.feverButtonRayonColor;
            imageIcon.color = feverSettings.feverButtonIconColor;
            if (feverSettings.feverIcon)
            {
                imageIcon.sprite = feverSettings.feverIcon;
            }

            Desactivate();
        }

        /// <summary>
        /// Pops the button in with its rays turning; the next click calls onClicked once.
        /// </summary>
        public void Activate(Action onClicked)
        {
            this.onClicked = onClicked;
            gameObject.SetActive(true);

            transform.DOKill();
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, .3f).SetEase(Ease.OutBack);

            imageRayon.rectTransform.DOKill();
            imageRayon.rectTransform.localRotation = Quaternion.identity;
            imageRayon.rectTransform.DOLocalRotate(360 * Vector3.forward, 5f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        }

        public void Desactivate()
        {
            onClicked = null;
            transform.DOKill();
            imageRayon.rectTransform.DOKill();
            gameObject.SetActive(false);
        }

        public void OnClicked()
        {
            var callback = onClicked;
            onClicked = null;
            callback?.Invoke();
        }
    }
}
