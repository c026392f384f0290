using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Progress bar with an icon (PROGRESSION_BAR_TYPE.BAR_ICON): colours, icon and stars from
    /// ProgressBarIconSettings. The stars take the three star values in order and are checked
    /// against the fill each time it changes.
    /// </summary>
    public class FillImageWithIcon : FillImage
    {
        public Image imageIcon;
        public Image imageIconOutline;
        public List<StarFillIconParent> stars;

        private ProgressBarIconSettings iconSettings => ProgressBarIconSettings.instance;

        public override void Setup()
        {
            base.Setup();
            imageBack.color = iconSettings.colorBarIconBack;
            imageFill.color = iconSettings.colorBarIconMain;
            imageIconOutline.color = iconSettings.colorBarIconOutline;
            imageIcon.color = iconSettings.colorBarIconSpriteColor;
            if (iconSettings.spriteBarIcon)
            {
                imageIcon.sprite = iconSettings.spriteBarIcon;
            }
            imageIcon.gameObject.SetActive(iconSettings.showIcon);
        }

        public override void Init(int currentLevel, int steps = 0)
        {
            base.Init(currentLevel, steps);

            var starValues = new[] { iconSettings.stars1Value, iconSettings.stars2Value, iconSettings.stars3Value };
            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].gameObject.SetActive(iconSettings.useStars && i < starValues.Length);
                if (iconSettings.useStars && i < starValues.Length)
                {
                    stars[i].Init(starValues[i], iconSettings.weLoseStars);
                }
            }
        }

        /// <summary>
        /// With scaleIcon, the icon pulses to 1.2 and back on each change.
        /// </summary>
        private protected override void SetFill(float fill)
        {
            base.SetFill(fill);

            if (iconSettings.useStars)
            {
                foreach (var star in stars)
                {
                    star.Check(currentFill);
                }
            }

            if (iconSettings.scaleIcon)
            {
                imageIcon.transform.DOKill();
                imageIcon.transform.localScale = Vector3.one;
                imageIcon.transform.DOScale(1.2f, .1f).SetLoops(2, LoopType.Yoyo);
            }
        }
    }
}
