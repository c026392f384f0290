/*
 * Computes and pays out the coins earned while the app was closed. Awake loads the last-open
 * timestamp from PlayerPrefs, but resets it on level 1 or below and on the first launch.
 * OnGameManagerHasStarted runs the check once per process through a static flag.
 * GetOfflineEarnings pays nothing for an hour or less away, caps the absence at two days, converts
 * it to coins at VALUE_TO_USE per hour and shows the panel. Claiming, optionally after a rewarded
 * video that multiplies the amount by five, hides the buttons and forces the payout in a
 * coroutine. The coroutine then animates coins to the counter and saves the current time as the
 * new baseline.
 */
using System;
using System.Collections;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UICollectOfflineEarningsContainer : UIPanelContainer
    {
        /// <summary>
        /// PlayerPrefs key holding the last-open time as a DateTime.ToBinary value, written as a
        /// decimal string.
        /// </summary>
        const string LAST_OPEN_TIME = "LAST_OPEN_TIME";
        /// <summary>
        /// Threshold in seconds: 3600, one hour; an absence at or below it pays nothing.
        /// </summary>
        private int minTime { get { return 1 * 60 * 60; } }
        /// <summary>
        /// Cap in seconds: 172800, two days; longer absences pay as if exactly this long.
        /// </summary>
        private int maxTime { get { return 2 * 24 * 60 * 60; } }

        public Image rewardIcon;

        public Image imageRadialRayon;

        public UIButtonClaim claimBtn;

        public UIButtonClaim claimRvBtn;

        public Text textCountCoins;

        public RectTransform targetUICoin;

        [SerializeField] private protected AAGameEvent OnUpdateCoinEvent = null;
        [SerializeField] private DateTime _lastOpenedTime;
        [SerializeField] private GameObject container;
        [SerializeField] private GlobalInt totalCoinsEarned;
        [SerializeField] private GlobalInt spendTimeInSeconds;
        /// <summary>
        /// Coins earned per hour offline; at or below 0.01, no panel is shown.
        /// </summary>
        [SerializeField] private GlobalFloat VALUE_TO_USE;
        [SerializeField] private bool isAwake;
        [SerializeField] private bool wasFirstLaunch;
        [SerializeField] private string derniereDateOff = "";
        [SerializeField] private string derniereDateComeBack = "";
        [SerializeField] private GlobalBool useLoadingPage;
        [SerializeField] private CurrentLevel _currentLevel;
        /// <summary>
        /// Static, so it is shared by all instances and kept across scene loads; only the first
        /// OnGameManagerHasStarted in a run computes earnings.
        /// </summary>
        static bool alreadyChecked;
        /// <summary>
        /// Moves the saved last-open time one hour earlier, so a later elapsed-time calculation
        /// from the saved value counts one more hour. A missing or unparsable value falls back to
        /// now. The printed elapsed time uses the value from before the shift.
        /// </summary>
        public static void Add1Hour()
        {
            long loadedTime;
            DateTime lastOpenedTime = long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, ""), out loadedTime)
                ? DateTime.FromBinary(loadedTime) : DateTime.Now;
            var earlierOpenedTime = lastOpenedTime.AddHours(-1);
            PlayerPrefs.SetString(LAST_OPEN_TIME, earlierOpenedTime.ToBinary().ToString());
            print("OFFLINE EARNINGS - " + earlierOpenedTime.ToString());
            var spendTime = DateTime.Now - lastOpenedTime;
            print("OFFLINE EARNINGS - _lastOpenedTime = " + lastOpenedTime);
            print("OFFLINE EARNINGS - spendTime.TotalSeconds = " + spendTime.TotalSeconds);
        }
	    public void Awake()
        {
            spendTimeInSeconds.value = 0;
            // At level 1 or below, deleting the first-time key makes the GetBool below return its
            // default true, so the baseline is always reset to now.
            if (_currentLevel.currentLevel <= 1)
            {
                PlayerPrefs.DeleteKey("OfflineEarningsUpgradeButton_FIRST_TIME");
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            }

            if (PlayerPrefsX.GetBool("OfflineEarningsUpgradeButton_FIRST_TIME", true))
            {
                wasFirstLaunch = true;
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            }
            else
            {
                wasFirstLaunch = false;
                long loadedTime;
                // A missing key defaults to now, so the elapsed time is near zero and nothing is
                // paid.
                if (long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString()), out loadedTime))
                {
                    _lastOpenedTime = DateTime.FromBinary(loadedTime);
                }
                else
                {
                    PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
                    _lastOpenedTime = DateTime.Now;
                }
            }

            // From now on, later launches read the saved timestamp instead of resetting it.
            PlayerPrefsX.SetBool("OfflineEarningsUpgradeButton_FIRST_TIME", false);
            isAwake = true;
        }

        public void Start()
        {
            // The panel stays invisible and unclickable until GetOfflineEarnings decides to show
            // it.
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        public void OnGameManagerHasStarted()
        {
            if (alreadyChecked == false)
            {
                GetOfflineEarnings();
            }
            else
            {
                container.SetActive(false);
                imageRadialRayon.rectTransform.DOKill(false);
                SUtil.DisableCG(canvasGroup);
            }
            // Set after both branches, so any later call in the same process only hides the panel.
            alreadyChecked = true;
        }
        
        void GetOfflineEarnings()
        {
            if (alreadyChecked)
                return;

            var spendTime = DateTime.Now - _lastOpenedTime;
            // The +1 rounds up; e.g. 3599.4 s becomes 3600, which is still at the threshold and
            // pays nothing.
            spendTimeInSeconds.value = (int)(spendTime.TotalSeconds + 1);
            // A near-zero rate, a first launch or an absence of an hour or less each pay nothing;
            // the baseline is saved as now and the panel object is turned off.
            if (VALUE_TO_USE.value <= 0.01f || wasFirstLaunch  || spendTimeInSeconds.value <= minTime)
            {
                _lastOpenedTime = DateTime.Now;
                spendTimeInSeconds.value = 0;
                _lastOpenedTime = DateTime.Now;
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
                this.canvasGroup.gameObject.SetActive(false);
            }
            else
            {
                if (spendTimeInSeconds.value > maxTime)
                {
                    spendTimeInSeconds.value = maxTime;
                }

                // Pay is the rate times hours; e.g. a rate of 120 over 5400 s gives 120 * 1.5 =
                // 180 coins, and the cap limits it to 48 hours' worth.
                totalCoinsEarned.value = (int)(VALUE_TO_USE.value * (spendTimeInSeconds.value / 3600f));
                
                // Any running rotation is killed before the reset so spins do not stack; the new
                // one turns a full circle every 5 s, loops forever and runs on unscaled time.
                imageRadialRayon.rectTransform.DOKill(false);
                imageRadialRayon.rectTransform.localRotation = Quaternion.identity;
                imageRadialRayon.rectTransform.DOLocalRotate(360 * Vector3.forward, 5f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);
                
                // A payout of 0 or 1 coin is never shown; the baseline is then updated in memory
                // only, not in PlayerPrefs.
                if (totalCoinsEarned.value > 1)
                {
                    textCountCoins.text = string.Format("{0}", totalCoinsEarned.value);

                    canvasGroup.alpha = 1;
                    canvasGroup.blocksRaycasts = true;
                    canvasGroup.interactable = true;
                    Show();
                    YuansRect.Instance.ShowYuans(PanelType.OfflinePanel);
                }
                else
                {
                    container.SetActive(false);
                    this.canvasGroup.gameObject.SetActive(false);
                    _lastOpenedTime = DateTime.Now;
                }
            }

            // The buttons are re-armed on every path here, including those that turned the panel
            // off.
            if (claimBtn)
            {
                claimBtn.gameObject.SetActive(true);
                claimBtn.canvasGroup.alpha = 1;
                claimBtn.canvasGroup.blocksRaycasts = true;
                claimBtn.canvasGroup.interactable = true;
            }
            if (claimRvBtn)
            {
                // The video button appears only if a rewarded video is ready for this placement at
                // the moment of the check.
                claimRvBtn.gameObject.SetActive(AASauce.adsManager.IsReadyRewardedVideo("out_mfzs"));
                claimRvBtn.canvasGroup.alpha = 1;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;
            }
        }

        public void OnClickedClaimX5()
        {
            AASauce.ShowRewardedVideo(OnRvSuccess, "out_mfzs");
        }

        /// <summary>
        /// A failed or skipped video pays nothing and leaves the buttons as they were.
        /// </summary>
        private void OnRvSuccess(bool isSuccess)
        {
            if (isSuccess == true)
            {
                var customData = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "source", "OfflineEarnings" }
                };
                CyveBex.TrackCustomEvent("RV_Watched", customData);
                
                // Multiplied in place, so the claim coroutine forces the fivefold amount.
                totalCoinsEarned.value *= 5;
                OnClickedClaim();
            }
        }

        public void OnClickedClaim()
        {
            YuansRect.Instance.CloseYansAd();
            // The buttons go away before the coroutine starts, so a second tap cannot start a
            // second one.
            DisableAllButtons();
            StartCoroutine(WaitForMainSceneLoaded());
        }

        /// <summary>
        /// Keeps forcing the payout each frame until the main scene (build index 2) is active.
        /// After that it forces it twice more, then plays the coin animation and resets the clock.
        /// </summary>
        IEnumerator WaitForMainSceneLoaded()
        {
            yield return null;
            while (SceneManager.GetActiveScene().buildIndex != 2)
            {
                RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
                yield return null;

                if (SceneManager.GetActiveScene().buildIndex == 2)
                {
                    RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
                    break;
                }
            }
            yield return null;
            RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
            yield return null;
            RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
            DOAnimCoinsUI();
            // The new baseline is saved only here, so quitting before this point leaves the old
            // timestamp and counts the same absence again on the next launch.
            PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            _lastOpenedTime = DateTime.Now;
        }

        void DOAnimCoinsUI()
        {
            // Coins fly from the reward icon to targetUICoin; when they finish, CloseRewardedPanel
            // turns the panel off and raises the coin update event.
            RewardManager.SpawnUICoins(rewardIcon.rectTransform, this.targetUICoin, this.targetUICoin, () => { CloseRewardedPanel(); }, false, true, 50);
            container.gameObject.SetActive(false);
            imageRadialRayon.rectTransform.DOKill(false);
            SUtil.DisableCG(canvasGroup);
        }

        private void CloseRewardedPanel()
        {
            canvasGroup.gameObject.SetActive(false);
            OnUpdateCoinEvent.Raise();
        }

        private void DisableAllButtons()
        {
            // Both claim buttons must be assigned here.
            DisableButton(claimBtn.canvasGroup);
            DisableButton(claimRvBtn.canvasGroup);
        }

        private void DisableButton(CanvasGroup c)
        {
            c.alpha = 0;
            c.interactable = false;
            c.blocksRaycasts = false;
        }
        public override void Hide()
        {
            imageRadialRayon.rectTransform.DOKill(false);
            // Stops the ray spin, then fades the group out through the helper and runs the base
            // Hide in its callback.
            SUtil.DisableCGWithAnim(canvasGroup, 1, () =>
            {
                base.Hide();
            });
        }
    }
}
