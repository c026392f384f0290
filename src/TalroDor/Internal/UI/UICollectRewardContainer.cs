/*
 * Runs the end-of-level coin reward panel. Show sets the coin text and starts the ray spin. If a
 * rewarded video is ready, it offers the video button with a delayed no-thanks option. Otherwise
 * it offers the plain claim button and listens for a video to load. A plain claim raises the claim
 * event with 1 and flies coins; a successful video raises it with 5, counts the text up and then
 * flies coins. When the coin flight ends, the next level is requested after half a second unless a
 * chest room opens instead.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal.UI
{
    public class UICollectRewardContainer : UIPanelContainer
    {

        public Image rewardIcon;

        public Image imageRadialRayon;

        public CanvasGroup noThanksBtn;

        public UIButtonClaim claimBtn;

        public UIButtonClaim claimRvBtn;

        public Text textCountCoins;

        public RectTransform targetUICoin;
        /// <summary>
        /// Set to true after a successful video; nothing in this class resets it.
        /// </summary>
        public static bool isPlayClaimX5Ad = false;

        [SerializeField] private GlobalFloat noThanksFadeDuration;
        [SerializeField] private GlobalFloat noThanksFadeDelay;
        [SerializeField] private AAGameEventInt onClickedClaimCoin;
        [SerializeField] private AAGameEvent onClickedNextLevelButton;
        [SerializeField] private AAGameEvent onCollectCoin;

        public void OnClickedClaimX5()
        {
            // The shared success event is cleared first so listeners from earlier taps do not run;
            // once it fires, a rewarded video is requested and its result goes to OnRvSuccess.
            adsReward.instence.AdSucceed.RemoveAllListeners();
            AdManagerAndriod.onShowVedioAds(adsReward.instence.AdVideoName);
            adsReward.instence.AdSucceed.AddListener(()=> {
                AASauce.ShowRewardedVideo((isSuccess) =>
                {
                    OnRvSuccess(isSuccess);
                }, "double_mfzs");
            });
        }
        
        private void OnRvSuccess(bool isSuccess)
        {
            if (isSuccess == true)
            {
                isPlayClaimX5Ad = true;
                var customData = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "source", "Level_End" }
                };
                CyveBex.TrackCustomEvent("RV_Watched", customData);
                
                // The buttons go away before the count-up so the claim cannot be triggered twice.
                DisableAllButtons();
                OnRvSuccessAnim();
                YuansRect.Instance.CloseYansAd();
            }
        }

        public void OnClickedClaim()
        {
            // Stop listening: a video loaded after the claim must not bring the buttons back.
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            DisableAllButtons();
            onClickedClaimCoin.Raise(1);
            DOAnimCoinsUI();
            YuansRect.Instance.CloseYansAd();
        }

        public void OnClickedNoThanks()
        {
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            // Declining still pays the single amount through OnClickedClaim.
            OnClickedClaim();
            YuansRect.Instance.CloseYansAd();
        }

        void OnRvSuccessAnim()
        {
            onClickedClaimCoin.Raise(5);
            StartCoroutine(COAnimtext());
        }

        IEnumerator COAnimtext()
        {
            // coinsEarned is read only after five frames have passed since the fivefold event was
            // raised.
            for (int i = 0; i < 5; i++) { yield return null; }
            
            int coinEarnTotal = RewardManager.instance.coinsEarned;

            var timeStart = Time.realtimeSinceStartup;
            // The loop runs four times the amount read above, e.g. 80 onCollectCoin raises for 20
            // coins; it yields frames only during the first 1.5 s of real time, and any remaining
            // iterations run in a single frame.
            for (int i = RewardManager.instance.coinsEarned; i < coinEarnTotal * 5; i++)
            {
                onCollectCoin.Raise();
                textCountCoins.text = string.Format("{0}", RewardManager.instance.coinsEarned);
                if (Time.realtimeSinceStartup - timeStart <= 1.5f)
                {
                    yield return null;
                }
            }
            DOAnimCoinsUI();
        }

        void OnDisable()
        {
            // A disabled panel neither keeps counting up nor reacts to a newly loaded video.
            StopAllCoroutines();
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
        }

        void DOAnimCoinsUI()
        {
            RewardManager.SpawnUICoins(rewardIcon.rectTransform, this.targetUICoin, this.targetUICoin, () => { LoadNextLevel(); }, false, true, 50);
        }

        void LoadNextLevel()
        {
            // If a chest room opens, the next-level event is not raised here.
            if (!TalraTia.Tech.ChestRoom.ChestRoomKeysManager.Instance.TryOpenChestRoom())
            {
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    onClickedNextLevelButton.Raise();
                });
            }
        }

        void DisableAllButtons()
        {
            DisableButton(claimBtn.canvasGroup);
            DisableButton(claimRvBtn.canvasGroup);
            DisableButton(noThanksBtn);
        }

        void DisableButton(CanvasGroup c)
        {
            c.alpha = 0;
            c.interactable = false;
            c.blocksRaycasts = false;
        }

        public override void Show()
        {
            textCountCoins.text = string.Format("{0}", RewardManager.instance.coinsEarned);
            imageRadialRayon.rectTransform.DOKill(false);
            imageRadialRayon.rectTransform.localRotation = Quaternion.identity;
            imageRadialRayon.rectTransform.DOLocalRotate(360 * Vector3.forward, 5f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);

            // Readiness at Show time decides which set of buttons appears.
            if (AASauce.adsManager.IsReadyRewardedVideo("double_mfzs"))
            {
                claimBtn.gameObject.SetActive(false);
                claimRvBtn.gameObject.SetActive(true);
                claimRvBtn.canvasGroup.alpha = 1;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;
                noThanksBtn.gameObject.SetActive(true);
                noThanksBtn.alpha = 0;
                noThanksBtn.blocksRaycasts = false;
                noThanksBtn.interactable = false;
                // No-thanks stays invisible and unclickable until a task, queued on
                // GlobalTaskQueue with a delay of 3f, turns it on.
                GlobalTaskQueue.AddTask(new GlobalTaskQueue.DelegateTask(() =>
                {
                    noThanksBtn.alpha = 1;
                    noThanksBtn.blocksRaycasts = true;
                    noThanksBtn.interactable = true;
                }), 3f);
            }
            else
            {
                claimBtn.gameObject.SetActive(true);
                claimBtn.canvasGroup.alpha = 1;
                claimBtn.canvasGroup.blocksRaycasts = true;
                claimBtn.canvasGroup.interactable = true;
                claimRvBtn.gameObject.SetActive(false);
                noThanksBtn.gameObject.SetActive(false);

                // Removing before adding keeps a single registration even if Show runs again.
                CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
                CyveBex.SubscribeOnRewardedVideoLoaded(ONRvAvailable);
            }

            base.Show();
            // After base.Show, scale and alpha are zeroed so the panel pops in after 0.2 s, fading
            // over 0.5 s and scaling with an overshoot ease.
            transform.localScale = Vector3.zero;
            canvasGroup.alpha = 0;
            canvasGroup.DOFade(1f, .5f).SetDelay(.2f);
            transform.DOScale(1f, .5f).SetDelay(.2f).SetEase(Ease.OutBack);
        }

        void ONRvAvailable(bool available)
        {
            if (available)
            {
                // Unsubscribes on the first available notification, so later loads do not repeat
                // the button swap.
                CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
                claimBtn.gameObject.SetActive(false);
                claimRvBtn.gameObject.SetActive(true);
                claimRvBtn.canvasGroup.alpha = 1;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;

                // With neither a positive fade duration nor a positive delay, no-thanks appears at
                // once; otherwise it fades in and becomes clickable only when the tween completes.
                if (noThanksFadeDuration.value <= 0 && noThanksFadeDelay.value <= 0)
                {
                    noThanksBtn.alpha = 1;
                    noThanksBtn.blocksRaycasts = true;
                    noThanksBtn.interactable = true;
                    noThanksBtn.gameObject.SetActive(true);
                }
                else
                {
                    noThanksBtn.gameObject.SetActive(true);
                    noThanksBtn.alpha = 0;
                    noThanksBtn.blocksRaycasts = false;
                    noThanksBtn.interactable = false;
                    noThanksBtn.DOFade(1f, noThanksFadeDuration.value).SetDelay(noThanksFadeDelay.value).OnComplete(() =>
                    {
                        noThanksBtn.alpha = 1;
                        noThanksBtn.blocksRaycasts = true;
                        noThanksBtn.interactable = true;
                    });
                }
            }
        }

        public override void Hide()
        {
            // Unsubscribing first stops a video that loads during the fade-out from bringing the
            // buttons back.
            CyveBex.UnSubscribeOnRewardedVideoLoaded(ONRvAvailable);
            imageRadialRayon.rectTransform.DOKill(false);
            SUtil.DisableCGWithAnim(canvasGroup, 1, () =>
            {
                base.Hide();
            });
        }
    }
}
