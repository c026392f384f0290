/*
 * Runs a fever gauge. Add1Fever raises a target amount. OnUpdate advances by Time.deltaTime, so it
 * expects a call every frame; it eases the shared FeverSettings.currentValue toward the target and
 * steps through INCREMENT, PAUSE and DECREMENT, then back to IDLE. If the value passes 0.99 during
 * INCREMENT, the fever triggers, either at once or after the fever button is pressed. Add1Fever is
 * then ignored until OnFeverDone finishes draining the bar. Init resets everything and runs on
 * Start, on a false game-started flag and on level completion.
 */
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UIPanelFever : UIPanelInterface
    {
        public Image imageFill, imageBorder, imageBack;
        /// <summary>
        /// Captured in Awake and used to restore the container after the trigger pulse.
        /// </summary>
        private Vector3 defaultScale;
        public TextMeshProUGUI text;
        public float currentAmount, currentAlpha, currentTimeStamp, currentDecrementSpeed;
        public AAGameEvent onFeverTriggered;
        public bool isEnabled, isInFever;
        public ButtonFever buttonFever;
        
        [SerializeField]private FEVER_STATE _STATE = FEVER_STATE.IDLE;
        public FEVER_STATE STATE
        {
            get => _STATE;
            set => _STATE = value;
        }

        public GlobalBool useFever;

        /// <summary>
        /// Frame counter giving a short grace before each state change; after a reset to 10, the
        /// change happens on the eleventh qualifying frame.
        /// </summary>
        private int frameStamp = 30;

        private MenuManagerSettings settings => MenuManagerSettings.instance;
        private FeverSettings feverSettings => FeverSettings.instance;
        
        private void Awake()
        {
            if (!Application.isPlaying) return;
            // Destroy is deferred to the end of the frame, so the lines after this block still run
            // when fever is turned off.
            if (!useFever.value)
            {
                Destroy(this.gameObject);
            }
            else
            {
                container.Hide();
                if (!feverSettings.triggerFeverWithButton)
                {
                    Destroy(buttonFever.gameObject);
                }
            }

            isEnabled = false;
            defaultScale = container.transform.localScale;
        }
        
        private void Start()
        {
            Init();
        }

        /// <summary>
        /// Only a false flag resets the gauge; a true one changes nothing.
        /// </summary>
        public void OnGameStarted(bool isStarted)
        {
            if (!isStarted)
            {
                Init();
            }
        }

        public void Init()
        {
            feverSettings.currentValue = 0f;
            STATE = FEVER_STATE.IDLE;
            currentAmount = 0f;
            imageFill.fillAmount = 0f;
            currentAlpha = 0f;
            container.Hide();
            isInFever = false;
            isEnabled = false;
            Setup();
        }

        public void OnLevelCompleted(int level, bool success, int score)
        {
            Init();
        }

        public void Setup()
        {
            imageBack.color = feverSettings.feverBarBack;

            imageFill.sprite = feverSettings.gradientFever;

            imageBorder.color = feverSettings.feverBarBorder;
            text.color = feverSettings.feverBarTextColor;
            
            buttonFever.Setup(feverSettings);
            STATE = FEVER_STATE.IDLE;
        }
        
        /// <summary>
        /// Each call refreshes the pause timer, so a new point keeps the bar from starting to
        /// drain.
        /// </summary>
        public void Add1Fever()
        {
            if (isInFever)
            {
                return;
            }
            currentAmount += feverSettings.incrementalValue;
            currentTimeStamp = feverSettings.timeStamp;

            // Above the trigger threshold the target jumps to 1. Its eased aim of 1.1 then lets
            // currentValue pass 0.99 and trigger: with a threshold of 0.8, an amount of 0.85
            // becomes 1.
            if (currentAmount > feverSettings.acceptableValueToTriggerFever)
            {
                currentAmount = 1f;
            }
            
            // The first point after any other state shows and enables the bar, raises the amount
            // to at least the minimum and resets the drain speed; later points during INCREMENT
            // only add.
            if (STATE != FEVER_STATE.INCREMENT)
            {
                ResetFrameStamp();
                STATE = FEVER_STATE.INCREMENT;

                if (currentAmount < feverSettings.giveALittleBitFeverAt0)
                {
                    currentAmount = feverSettings.giveALittleBitFeverAt0;
                }
                isEnabled = true;
                container.gameObject.SetActive(true);
                currentDecrementSpeed = feverSettings.decrementalSpeed;
            }
        }

        private void FeverTriggeredLogic()
        {
            // currentValue and currentAmount are zeroed, but the fill stays full to show the
            // triggered gauge.
            imageFill.fillAmount = 1f;
            STATE = FEVER_STATE.IN_FEVER;
            isInFever = true;
            feverSettings.currentValue = 0f;
            currentAmount = 0f;

            if (feverSettings.triggerFeverWithButton)
            {
                buttonFever.Activate(OnClickedTriggerButton);
                container.GetCanvasGroup().DOFade(0f, feverSettings.fadeSpeed).OnComplete(() =>
                {
                    
                });
            }
            else
            {
                // SetRelative adds 1.2 to each scale axis, so a scale of 1 swells to 2.2 and
                // returns; defaultScale is then restored exactly.
                container.transform.DOScale(1.2f, 0.15f).SetRelative().SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                {
                    container.transform.localScale = defaultScale;
                });
                onFeverTriggered.Raise();
            }
        }
        
        /// <summary>
        /// Button path of the trigger: it raises the same event the direct path raises at once.
        /// </summary>
        private void OnClickedTriggerButton()
        {
            onFeverTriggered.Raise();
            isInFever = true;
            buttonFever.Desactivate();
        }

        /// <summary>
        /// Only the tween's completion clears isInFever and isEnabled, so Add1Fever stays ignored
        /// during the 0.3 s drain. STATE is left unchanged, and the next Add1Fever moves it back to
        /// INCREMENT.
        /// </summary>
        public void OnFeverDone()
        {
            feverSettings.currentValue = 0f;
            currentAmount = 0f;
            container.GetCanvasGroup().DOFade(0f, 0.3f);
            imageFill.DOFillAmount(0f, 0.3f).OnComplete(() =>
            {
                currentAmount = 0f;
                imageFill.fillAmount = 0f;
                currentAlpha = 0f;
                isInFever = false;
                isEnabled = false;
            });
        }
        
        private void ResetFrameStamp()
        {
            frameStamp = 10;
        }
        
        public void OnUpdate()
        {
            if (!isEnabled) return;
            
            if (isInFever)
            {
                return;
            }
            
            if (STATE == FEVER_STATE.INCREMENT)
            {
                if (feverSettings.currentValue > .99f)
                {
                    FeverTriggeredLogic();
                }
                else
                {
                    if (feverSettings.currentValue < currentAmount)
                    {
                        // Aims 0.1 past the target so the ease reaches currentAmount in finite
                        // time instead of creeping toward it. Example: a value of 0.5, an amount
                        // of 0.6 and a step factor of 0.1 give 0.5 + 0.1 * (0.7 - 0.5) = 0.52.
                        feverSettings.currentValue = Mathf.LerpUnclamped(feverSettings.currentValue, currentAmount + .1f, feverSettings.incrementalSmoothSpeed * Time.deltaTime);
                        imageFill.fillAmount = feverSettings.currentValue;
                    }
                    else
                    {
                        // Once the value has caught up, the grace frames run out and the bar
                        // switches to PAUSE.
                        if (frameStamp > 0)
                        {
                            frameStamp--;
                        }
                        else
                        {
                            ResetFrameStamp();
                            STATE = FEVER_STATE.PAUSE;
                        }

                        imageFill.fillAmount = feverSettings.currentValue;
                    }
                }
                    
                if (currentAlpha < 1f)
                {
                    // Fades in at 1 / fadeSpeed per second, so fadeSpeed is the fade-in time in
                    // seconds.
                    currentAlpha += 1f / feverSettings.fadeSpeed * Time.deltaTime;
                    container.GetCanvasGroup().alpha = currentAlpha;
                }
            }
            else if (STATE == FEVER_STATE.PAUSE)
            {
                // PAUSE sets currentAlpha to 1, so the later DECREMENT fade counts down from 1.
                currentAlpha = 1f;
                // The timer set to timeStamp by Add1Fever drops by 1 / timeStamp per second, so it
                // lasts timeStamp squared seconds: a timeStamp of 2 gives a 4 s pause before the
                // grace frames and DECREMENT.
                currentTimeStamp -= 1f / feverSettings.timeStamp * Time.deltaTime;
                if (currentTimeStamp <= 0f)
                {
                    if (frameStamp > 0)
                    {
                        frameStamp--;
                    }
                    else
                    {
                        ResetFrameStamp();
                        STATE = FEVER_STATE.DECREMENT;
                    }
                }
            }
            else if (STATE == FEVER_STATE.DECREMENT)
            {
                // Clamps an overshoot below zero and skips the rest of this frame.
                if (feverSettings.currentValue < 0f)
                {
                    feverSettings.currentValue = 0f;
                    imageFill.fillAmount = 0f;
                    currentAmount = 0f;
                    return;
                }

                feverSettings.currentValue -= currentDecrementSpeed * Time.deltaTime;
                imageFill.fillAmount = feverSettings.currentValue;
                currentAmount = feverSettings.currentValue;
                // The drain speeds up by decrementalSpeedAcceleration per second, starting from
                // the decrementalSpeed set in Add1Fever.
                currentDecrementSpeed += feverSettings.decrementalSpeedAcceleration * Time.deltaTime;

                // Near empty the container fades out; once alpha reaches zero and the grace frames
                // pass, the gauge goes IDLE, disabled and hidden.
                if (feverSettings.currentValue <= 0.03f)
                {
                    currentAlpha -= 1f / feverSettings.fadeSpeed * Time.deltaTime;
                    container.GetCanvasGroup().alpha = currentAlpha;
                }
                if (currentAlpha <= 0f)
                {
                    if (frameStamp > 0)
                    {
                        frameStamp--;
                    }
                    else
                    {
                        ResetFrameStamp();
                        STATE = FEVER_STATE.IDLE;
                        isEnabled = false;
                        container.GetCanvasGroup().alpha = 0f;
                        container.Hide();
                    }
                }
            }
        }
    }
}
