/*
 * Base level progression HUD. It writes the level label and the score counter, pulses the score on
 * each update and fades it in or out. It also scales the bar container in or out as play starts or
 * stops, raising events around those tweens. Colours, and whether the bar appears only during
 * play, come from MenuManagerSettings.instance. PROGRESSION_BAR_TYPE NOTHING turns off the score
 * start and update handling. The Increment, ForceProgression, DecrementProgression,
 * OnLevelCompleted and bonus-level members do nothing here, so subclasses supply the actual bar
 * filling.
 */
using DG.Tweening;
using TalroDor;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TalroDor.Internal.UI
{
    public class UIProgression : AAMonoBehaviour
    {
        [SerializeField]
        private protected GlobalGameObject uiProgressionBarRoundLeftGO;
        [SerializeField]
        private protected GlobalGameObject uiProgressionBarRoundRightGO;
        
        /// <summary>
        /// Raised in pairs around the bar scale tweens in OnGameHasStarted: the Start event when a
        /// tween is launched, the End event from its OnComplete.
        /// </summary>
        [SerializeField] private AAGameEvent barTweenScaleInStart;
        [SerializeField] private AAGameEvent barTweenScaleInEnd;
        [SerializeField] private AAGameEvent barTweenScaleOutStart;
        [SerializeField] private AAGameEvent barTweenScaleOutEnd;

        /// <summary>
        /// score is read whenever the score text is refreshed, and displayTextScore decides whether
        /// that text is shown at all.
        /// </summary>
        [SerializeField] private GlobalInt score;
        [SerializeField] private GlobalBool displayTextScore;
        /// <summary>
        /// Awake writes the score text's anchored position and world position into these globals.
        /// </summary>
        [SerializeField] private GlobalVector3 textScoreAnchoredPosition;
        [SerializeField] private GlobalVector3 textScorePosition;

        public AAGameEvent progressionCompletedEvent;

        [SerializeField] internal bool completed;

        [SerializeField] internal CanvasGroup canvasGroup;
        [SerializeField] internal RectTransform containerBar;
        [SerializeField] internal TextMeshProUGUI textLevel;
        [SerializeField] internal Text textLevel1;
        [SerializeField] private TextMeshProUGUI textScore;
        [SerializeField] private Text textScore1;
        [SerializeField] internal int currentStep;
        [SerializeField] internal int steps;

        /// <summary>
        /// Read through to the settings on each access, so a changed setting applies on the next
        /// call.
        /// </summary>
        [SerializeField] private PROGRESSION_BAR_TYPE PROGRESSION_BAR_TYPE => settings.PROGRESSION_BAR_TYPE;
        /// <summary>
        /// Lets OnScoreUpdated start a new pulse only after the previous pulse's OnComplete has
        /// cleared it.
        /// </summary>
        private protected bool tweenScaleTextScoreIsTweening;

        MenuManagerSettings settings => MenuManagerSettings.instance;

        private void Awake()
        {
            // The text starts at the current score and is active only when displayTextScore is
            // set. Its positions are captured here, before any tween moves or scales it.
            if (textScore1)
            {
                this.textScore1.text = string.Format("{0}", this.score.value);
                this.textScore1.gameObject.SetActive(this.displayTextScore.value);
                textScoreAnchoredPosition.value = textScore1.rectTransform.anchoredPosition;
                textScorePosition.value = textScore1.transform.position;
            }

            if (textScore1)
            {
                this.textScore1.text = string.Format("{0}", this.score.value);
                this.textScore1.gameObject.SetActive(this.displayTextScore.value);
                textScoreAnchoredPosition.value = textScore1.rectTransform.anchoredPosition;
                textScorePosition.value = textScore1.transform.position;
            }
        }

        /// <summary>
        /// When score display is off, the text is deactivated rather than faded.
        /// </summary>
        private void On_TouchStart()
        {
            if (displayTextScore.value)
            {
                textScore1.DOFade(1f, 1f);
            }
            else
            {
                textScore1.gameObject.SetActive(false);
            }
        }

        public void DOOnStart()
        {
            // With the bar type set to NOTHING, the score text is left untouched.
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING)
                return;
            tweenScaleTextScoreIsTweening = false;

            // DOKill stops a running pulse without its OnComplete, which is why the guard flag is
            // cleared above and the scale, possibly stopped between 1 and 1.2, is reset.
            textScore1.transform.DOKill();
            textScore1.transform.localScale = Vector3.one;
            // SetUpdate(true) runs the fade on unscaled time, so it still plays when
            // Time.timeScale is zero or reduced.
            this.textScore1.DOFade(1, 0.3f).SetUpdate(true);
        }

        public void OnScoreUpdated()
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING)
                return;

            // The text changes on every call, even mid-pulse; only a new pulse is skipped.
            textScore1.text = string.Format("{0}", this.score.value);

            if (!tweenScaleTextScoreIsTweening)
            {
                tweenScaleTextScoreIsTweening = true;
                this.textScore1.transform.localScale = Vector3.one;

                // Growing to 1.2 in 0.1 s and back with two Yoyo loops makes a 0.2 s pulse. Three
                // updates within that time give three text changes but one pulse.
                this.textScore1.transform.DOScale(Vector3.one * 1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnComplete(() =>
                {
                    tweenScaleTextScoreIsTweening = false;
                });
            }
        }


        /// <summary>
        /// steps defaults to 0, currentStep always restarts at 0 and completed is cleared. The
        /// level text scale goes back to one before Setup applies the colours.
        /// </summary>
        public virtual void Init(int currentLevel, int steps = 0)
        {
            completed = false;

            this.steps = steps;
            currentStep = 0;

            if (textLevel)
            {
                textLevel.SetText("LEVEL " + currentLevel);
                textLevel1.text = string.Format("LEVEL " + currentLevel);
                textLevel.transform.localScale = Vector3.one;
                textLevel1.transform.localScale = Vector3.one;
            }

            Setup();
        }

        /// <summary>
        /// Both this and ShowTextScore keep the text active and change only its alpha, so a hidden
        /// score sits active at alpha 0. Both first kill running fades and pulses so those cannot
        /// override the new fade.
        /// </summary>
        public virtual void HideTextScore()
        {
            textScore1.gameObject.SetActive(true);
            textScore1.DOKill();
            textScore1.transform.DOKill();
            textScore1.transform.localScale = Vector3.one;

            this.textScore1.DOFade(0f, 0.3f).SetUpdate(true);
        }

        public virtual void ShowTextScore()
        {
            textScore1.gameObject.SetActive(true);

            textScore1.DOKill();
            textScore1.transform.DOKill();
            textScore1.transform.localScale = Vector3.one;

            this.textScore1.DOFade(1f, 0.3f).SetUpdate(true);
        }

        /// <summary>
        /// Colours are read from settings on every call, so calling Setup again applies changed
        /// settings.
        /// </summary>
        public virtual void Setup()
        {
            if (textLevel)
            {
                textLevel.color = settings.textLevelColor;
                textLevel1.color = settings.textLevelColor;
            }

            if (textScore)
            {
                textScore.color = settings.textScoreColor;
            }
        }

        /// <summary>
        /// No-op here, like the other Increment, ForceProgression and DecrementProgression
        /// overloads; bar types that fill override them.
        /// </summary>
        public virtual void Increment(float pourcentToAdd)
        {
        }

        public virtual void Increment(bool isPerfect = false)
        {
        }

        public virtual void Increment()
        {
        }

        public virtual void ForceProgression(float currentProgression)
        {
        }

        public virtual void ForceProgression(int currentProgressionInt)
        {
        }

        public virtual void DecrementProgression(int amount)
        {
        }

        public virtual void DecrementProgression(float amount)
        {
        }

        public virtual void OnLevelCompleted(int level, bool success, int score)
        {
        }

        #region Bonus Level
        public virtual void DOSetupForBonusLevel()
        {
        }
        #endregion

        #region ShowHideProgressionOnGameStart
        /// <summary>
        /// In play mode, each enable resets the bar to its pre-game scale through
        /// OnGameManagerStarted.
        /// </summary>
        private void OnEnable()
        {
            if (Application.isPlaying)
            {
                OnGameManagerStarted();
            }
        }

        public virtual void OnGameManagerStarted()
        {
            // When the bar should appear only during play, it starts collapsed on X at (0,1,1) so
            // OnGameHasStarted can grow it; otherwise it is fully shown from the start.
            if (settings.showProgressionWhenGameHasStarted)
            {
                containerBar.localScale = new Vector3(0, 1, 1);
            }
            else
            {
                containerBar.localScale = new Vector3(1, 1, 1);
            }
        }

        /// <summary>
        /// Both branches tween only when showProgressionWhenGameHasStarted is set; otherwise this
        /// method changes nothing.
        /// </summary>
        public virtual void OnGameHasStarted(bool isStarted)
        {
            if (isStarted)
            {
                if (settings.showProgressionWhenGameHasStarted)
                {
                    barTweenScaleInStart.Raise();

                    // After a 0.15 s delay the bar grows on X over 0.5 s with OutBounce. The
                    // completion snaps it to exactly one before raising the end event.
                    containerBar.DOScaleX(1f, 0.5f).SetEase(Ease.OutBounce).SetDelay(0.15f).OnComplete(() =>
                    {
                        containerBar.localScale = Vector3.one;

                        barTweenScaleInEnd.Raise();
                    });
                }
            }
            else
            {
                if (settings.showProgressionWhenGameHasStarted)
                {
                    // On stop, the level text and the whole container shrink on every axis, not
                    // just X. Init restores the text's scale, and OnGameManagerStarted sets the
                    // container back.
                    textLevel.DOScale(0, 0.5f).SetEase(Ease.InBack).SetDelay(0.15f);

                    barTweenScaleOutStart.Raise();

                    containerBar.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetDelay(0.15f).OnComplete(() =>
                    {
                        containerBar.localScale = Vector3.zero;

                        barTweenScaleOutEnd.Raise();
                    });
                }
            }
        }
        #endregion

    }
}
