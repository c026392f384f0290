/*
 * Drives a button that skips the level after a rewarded video. DoSkip starts the platform ad and
 * then waits for its success event, which opens the CyveBex rewarded video with OnRVDone as the
 * callback. A successful view logs an RV_Watched event with the SkipLevel source, skips the level
 * and hides the button. OnEnable shows the button only when the A/B flag is on and a video is
 * available. Otherwise it collapses the button instantly. Show and Hide kill running tweens first,
 * so a pending fade cannot fight the new one.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
namespace TalroDor.DrawClimber
{
    public class SkipLevelRVButton : MonoBehaviour
    {
        public CanvasGroup canvasGroup;


        public void DoSkip()
        {
            // Clearing the listeners first stops repeated taps from stacking several success
            // callbacks.
            adsReward.instence.AdSucceed.RemoveAllListeners();
            AdManagerAndriod.onShowVedioAds(adsReward.instence.AdVideoName);
            adsReward.instence.AdSucceed.AddListener(() => {
                CyveBex.ShowRewardedVideo(OnRVDone, "");
            });
        }

        void OnRVDone(bool success)
        {
            // A failed or skipped video leaves the button visible and the level unchanged.
            if (success)
            {
                Dictionary<string, object> eventParams = new Dictionary<string, object>();
                eventParams["source"] = "SkipLevel";
                CyveBex.TrackCustomEvent("RV_Watched", eventParams);
                GameManager.instance.SkipLevel();
                Hide();
            }
        }


        public void OnEnable()
        {
            if (ABTestHandler.instance != null && ABTestHandler.instance.RV_SKIP_LEVEL && CyveBex.IsRewardedVideoAvailable(""))
            {
                Show();
            }
            else
            {
                // Unlike Hide, this sets the hidden state at once, with no tween.
                canvasGroup.DOKill();
                canvasGroup.transform.localScale = Vector3.zero;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }

        public void Show()
        {
            canvasGroup.DOKill();
            canvasGroup.transform.localScale = Vector3.zero;
            canvasGroup.transform.DOScale(1, .3f);
            canvasGroup.DOFade(1, .3f);

            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            canvasGroup.DOKill();

            canvasGroup.transform.DOScale(0, .3f);
            canvasGroup.DOFade(0, .3f);

            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }
}
