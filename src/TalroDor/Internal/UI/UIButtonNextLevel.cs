using DG.Tweening;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Next-level button of the end panels, under a parent that the success panel switches on with
    /// it. Its click is wired in the scene (the next-level event).
    /// </summary>
    public class UIButtonNextLevel : MonoBehaviour
    {
        public Image imageOutline;
        public Text text;
        public Image imageMain;

        /// <summary>
        /// Colours it from ButtonNextLevelSettings and pops it in from zero after 0.2 s.
        /// </summary>
        public void Show()
        {
            var settings = ButtonNextLevelSettings.instance;
            if (settings)
            {
                if (imageOutline)
                    imageOutline.color = settings.buttonNextLevelOulineColor;
                if (text)
                    text.color = settings.buttonNextLevelTextColor;
                if (imageMain)
                    imageMain.color = settings.buttonNextLevelMainColor;
            }

            gameObject.SetActive(true);
            transform.DOKill();
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, .5f).SetDelay(.2f).SetEase(Ease.OutBack);
        }

        public void Hide()
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }
    }
}
