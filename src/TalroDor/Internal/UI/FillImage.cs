using DG.Tweening;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Progress bar view (PROGRESSION_BAR_TYPE.BAR): a filled image. A step fills 1/steps of it
    /// (Init gives the count; with no steps, steps do nothing), a float is a fraction of the bar.
    /// Reaching full completes it and raises progressionCompletedEvent once; later calls are
    /// ignored until the next Init.
    /// </summary>
    public class FillImage : UIProgression
    {
        private const float fillDuration = .25f;

        public Image imageFill;
        public Image imageBack;

        private protected float currentFill;

        private MenuManagerSettings settings => MenuManagerSettings.instance;

        public override void Init(int currentLevel, int steps = 0)
        {
            base.Init(currentLevel, steps);
            currentFill = 0f;
            imageFill.DOKill();
            imageFill.fillAmount = 0f;
        }

        public override void Increment()
        {
            Increment(false);
        }

        public override void Increment(bool isPerfect)
        {
            ForceProgression(currentStep + 1);
        }

        public override void Increment(float pourcentToAdd)
        {
            ForceProgression(currentFill + pourcentToAdd);
        }

        public override void ForceProgression(int currentProgressionInt)
        {
            if (completed || steps <= 0)
            {
                return;
            }

            currentStep = Mathf.Clamp(currentProgressionInt, 0, steps);
            SetFill((float) currentStep / steps);
        }

        public override void ForceProgression(float currentProgression)
        {
            if (completed)
            {
                return;
            }

            SetFill(currentProgression);
        }

        public override void DecrementProgression(int amount)
        {
            ForceProgression(currentStep - amount);
        }

        public override void DecrementProgression(float amount)
        {
            ForceProgression(currentFill - amount);
        }

        /// <summary>
        /// Tweens the image to the new fill. Within a thousandth of full counts as full, since added
        /// fractions may fall just short.
        /// </summary>
        private protected virtual void SetFill(float fill)
        {
            currentFill = Mathf.Clamp01(fill);
            imageFill.DOKill();
            imageFill.DOFillAmount(currentFill, fillDuration);

            if (currentFill > .999f)
            {
                completed = true;
                progressionCompletedEvent.Raise();
            }
        }

        public override void DOSetupForBonusLevel()
        {
            imageBack.color = settings.bonusLevelProgressionBackColor;
            imageFill.color = settings.bonusLevelProgressionFillColor;
        }
    }
}
