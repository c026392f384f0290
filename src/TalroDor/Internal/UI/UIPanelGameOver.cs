/*
 * Game-over end-of-level panel. Setup recolours and tilts the bandeau from PanelGameOverSettings.
 * OnGameOver is reached through the base OnLevelCompleted when success is false, and after the
 * configured delay it runs the ad call, shows the result view, animates the panel and stops the
 * music. The canShowContinue flag lets the continue popup open at most once per game over: Awake
 * and the delayed callback set it, and ShowPopupContinue clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.Events;

namespace TalroDor.Internal.UI
{
    public class UIPanelGameOver : UIPanelLevelEndInterface
    {
        /// <summary>
        /// Expression-bodied, so the settings singleton is looked up again on every access.
        /// </summary>
        private PanelGameOverSettings panelGameOverSettings => TalroDor.Internal.Settings.SOSingleton<PanelGameOverSettings>.instance;
       
        
        public ContinueScreen continueScreen;

        public UITutoContainer tutoGameOver;

        public bool canShowContinue;

        public override void Awake()
        {
            base.Awake();
            
            tutoGameOver.gameObject.SetActive(false);

            canShowContinue = true;
        }

        public void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
        {
            // A refused request still answers the caller by invoking the callback with false,
            // unless the callback is null.
            if (!canShowContinue)
            {
                if (onRewardedVideoSuccess != null)
                    onRewardedVideoSuccess(false);
                return;
            }

            // Cleared before the popup opens, so a second request during the same game over takes
            // the refusal branch above.
            canShowContinue = false;
            continueScreen.ShowPopupContinue(onRewardedVideoSuccess);
        }

        public override void Setup()
        {
            base.Setup();

            uiBandeau.imagePanel.color = panelGameOverSettings.panelGameOverMainColor;
            uiBandeau.imagePanelBorder.color = panelGameOverSettings.panelGameOverBorderColor;

            if (uiBandeau.text)
            {
                uiBandeau.text.color = panelGameOverSettings.panelGameOverTextColor;
            }

            // Rotation is applied only about z; for example, an angle of 10 gives euler angles (0,
            // 0, 10).
            uiBandeau.transform.eulerAngles = panelGameOverSettings.anglePanelGameOVer * Vector3.forward;
            
        }

        public override void OnGameOver()
        {
            // Every step waits for the delay, including re-enabling the continue popup.
            DOVirtual.DelayedCall(panelGameOverSettings.delay, delegate
            {
                Debug.Log("======插屏广告=======");
                AdManagerAndriod.showIns();
                YuansRect.Instance.ShowYuans(PanelType.ResultPanel);
                DoAnimPanel();
                BGMAudio.Stop();
                canShowContinue = true;
            });
        }

        public void GameOverWhy(string reason)
        {
            // A null or empty reason hides the tutorial container, and any other reason shows it
            // with that text; both branches skip the work when the container is missing.
            if (string.IsNullOrEmpty(reason))
            {
                if (tutoGameOver)
                {
                    tutoGameOver.gameObject.SetActive(false);
                }

            }
            else
            {
                if (tutoGameOver)
                {
                    tutoGameOver.gameObject.SetActive(true);
                    tutoGameOver.SetText(reason);
                }
            }
        }
    }
}
