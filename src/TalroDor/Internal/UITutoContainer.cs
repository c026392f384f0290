/*
 * Shows a tutorial overlay whose text moves to the next entry of a global string list each time it
 * is enabled, and hides it on the first touch after a two-second delay. Show restarts a realtime
 * coroutine that only then allows hiding. It also starts an endless pulse on the back image and
 * subscribes to EasyTouch. Any touch down, start or up then calls Hide, which fades the canvas
 * group out over one second before deactivating the object. In editor play mode the overlay
 * switches itself off unless showTutoInEditor is set, and level completion or ForceHideTuto cut it
 * short.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal.Sound;
using TalroDor.Internal.UI;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.Settings;
using UnityEngine.SceneManagement;

namespace TalroDor.Internal
{
    public class UITutoContainer : UIElement
    {
        [SerializeField] TextMeshProUGUI text;
        [SerializeField] GlobalListString tutoTexts;
        [SerializeField] GlobalBool useButtonToStart, showTuto;

        int tutoIndex = 0;
        string _tutoText;
        /// <summary>
        /// Reads the entry at tutoIndex and then advances the index, so each call, including the
        /// one in every OnEnable, moves to the next tutorial line.
        /// </summary>
        string GetTutoText()
        {
            _tutoText = SUtil.Get<string>(tutoTexts.Get(), tutoIndex);
            tutoIndex++;
            return _tutoText;
        }

        public Image imageBack;
        bool canBeDisabled = false;

        [SerializeField] GlobalBool showTutoInEditor;
        bool touchEnabled = false;

        void Awake()
        {
            // When the tutorial setting is off, the overlay destroys itself before any touch
            // handler is registered.
            if (!showTuto.Get())
            {
                Destroy(gameObject);
            }
        }
        public void SetText()
        {
            text.SetText(GetTutoText(), true);
        }
        public void SetText(string s)
        {
            text.SetText(s, true);
        }
        /// <summary>
        /// Setting canBeDisabled first lets Hide go ahead at once, and stopping coroutines keeps
        /// COShow from enabling touch again after the fade starts.
        /// </summary>
        public void ForceHideTuto()
        {
            canBeDisabled = true;
            canvasGroup.DOKill();
            imageBack.rectTransform.DOKill();
            StopAllCoroutines();
            Hide();
        }
        public void OnClickedStart()
        {
            if (useButtonToStart.Get())
            {
                // Passes outside editor play mode, or inside it when showTutoInEditor is set,
                // which matches the guard that Show itself applies.
                if (!Application.isPlaying || !Application.isEditor || showTutoInEditor.Get())
                {
                    gameObject.SetActive(true);
                    Show();
                }
            }
        }
        /// <summary>
        /// The bool argument is ignored; any running fade is stopped and the overlay is made fully
        /// opaque again.
        /// </summary>
        public void GameHasStarted(bool isStarted)
        {
            canvasGroup.DOKill();
            canvasGroup.alpha = 1f;
        }
        private void OnEnable()
        {
            // The text advances before the editor check, so the index moves even when the object
            // switches itself straight off.
            SetText();
            
            if (Application.isPlaying && Application.isEditor && !showTutoInEditor.Get())
            {
                DisableTouch();
                gameObject.SetActive(false);
                return;
            }
            EnableTouch();

        }
        private void EnableTouch()
        {
            // The flag keeps the handler from being added twice, since Show, OnEnable and COShow
            // all call this.
            if (!touchEnabled)
            {
                touchEnabled = true;
                EasyTouch.On_TouchDown += On_TouchDown;
                EasyTouch.On_TouchStart += On_TouchDown;
                EasyTouch.On_TouchUp += On_TouchDown;
            }
        }
        private void DisableTouch()
        {
            if (touchEnabled)
            {
                touchEnabled = false;
                EasyTouch.On_TouchDown -= On_TouchDown;
                EasyTouch.On_TouchStart -= On_TouchDown;
                EasyTouch.On_TouchUp -= On_TouchDown;
            }
        }
        private void OnDisable()
        {
            DisableTouch();
        }
        public override void Show()
        {
            if (Application.isPlaying && Application.isEditor && !showTutoInEditor.Get())
            {
                if (gameObject.activeSelf)
                {
                    DisableTouch();
                    gameObject.SetActive(false);
                }
                return;
            }
            EnableTouch();
            gameObject.SetActive(true);
            canBeDisabled = false;
            StopAllCoroutines();
            StartCoroutine(COShow());
            // Resetting the scale before the relative loop keeps the pulse between 1 and 0.985,
            // instead of drifting from wherever a killed tween left it.
            imageBack.rectTransform.DOKill();
            imageBack.rectTransform.localScale = Vector3.one;
            imageBack.rectTransform.DOScale(-0.015f, 0.5f).SetRelative().SetEase(Ease.InBack).SetLoops(-1, LoopType.Yoyo);

            canvasGroup.DOKill();
            canvasGroup.alpha = 1f;
        }
        IEnumerator COShow()
        {
            canvasGroup.alpha = 1f;

            // The realtime wait ignores Time.timeScale; until it ends, canBeDisabled stays false
            // and touches cannot dismiss the overlay.
            yield return new WaitForSecondsRealtime(2f);
            canvasGroup.alpha = 1f;
            EnableTouch();
            canBeDisabled = true;
        }
        private void On_TouchDown(Gesture gesture)
        {
            if(canBeDisabled)
            {
                Hide();
            }
        }
        public void ForceHide()
        {
        }

        public override void Hide()
        {
            // Touches are unhooked first so that more taps during the one-second fade cannot
            // restart it; HideCallback then stops the pulse and deactivates the object.
            if (canBeDisabled)
            {
                DisableTouch();
                canvasGroup.DOKill();
                canvasGroup.DOFade(0, 1f).OnComplete(() =>
                {
                    HideCallback();
                });
            }
        }
        void HideCallback()
        {
            imageBack.rectTransform.DOKill();
            gameObject.SetActive(false);
        }

        public void OnLevelCompleted(int level, bool isSuccess, int score)
        {
            // Deactivates immediately with no fade; OnDisable then removes the touch handlers.
            canvasGroup.DOKill();
            imageBack.rectTransform.DOKill();
            gameObject.SetActive(false);
        }
    }
}
