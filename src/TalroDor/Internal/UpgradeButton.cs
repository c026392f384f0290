/*
 * Drives one upgrade button: it prices the next level and shows the button as payable, locked,
 * dimmed or offered through a rewarded video. On click it spends coins or plays a video before
 * raising the level. UpdateButtonDatas is the refresh path and runs price, texts, canvas group and
 * curve value in that order, because the texts and the affordability check read the freshly
 * computed price. The level lives in a persisted global int capped at 100, and a static counter
 * shared by every button tracks paid upgrades since the last video. OnClicked never upgrades
 * buttons flagged AVAILABLE_SOON, which are shrunk and greyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PlayerPrefsManager;
using System.Collections.Generic;
using FantasticGameKit;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Sound;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class UpgradeButton : AAMonoBehaviour
    {
        /// <summary>
        /// Prerequisite button: while it is set and its level is 0 or less, this button is shown
        /// locked and offers no hand tutorial.
        /// </summary>
        [SerializeField] UpgradeButton upgradableIfUnlocked;
        [SerializeField] CurrentLevel _currentLevel;
        [SerializeField] protected int price0 = 20;
        [SerializeField] protected int priceBase = 20;
        [SerializeField] protected float priceMult = 1.5f;
        [SerializeField] protected string stringLevel = "LVL {0}";
        [SerializeField] GameObject rvText;
        [SerializeField] protected GlobalString NAME;
        [SerializeField] protected AAGameEventString onUpgradeCompetence;
        [SerializeField] ButtonUpgradeTuto buttonUpgradeTuto;
        [SerializeField] AAGameEvent onShowHandTutoUpgrade;
        [SerializeField] AAGameEvent onHideHandTutoUpgrade;
        bool isShowingHandTuto = false;

        /// <summary>
        /// Both accessors clamp the stored level to 100 and write the cap back; raising the level
        /// also persists alreadyUpdatedOneTime.
        /// </summary>
        protected int _level
        {
            get
            {
                if (level.value > 100)
                {
                    level.value = 100;
                }
                return level.value;
            }
            set
            {
                if (value > level.value)
                {
                    alreadyUpdatedOneTime = true;
                }
                level.value = value;

                if (level.value > 100)
                {
                    level.value = 100;
                }
            }
        }
        protected Currency coin => SingletonMB<CurrencyManager>.Instance.MainCurrency;

        [SerializeField] protected bool AVAILABLE_SOON;
        [SerializeField] protected GameObject AVAILABLE_SOON_GO;
        [SerializeField] protected List<Image> imagesToGreyScaleIfSoon;
        [SerializeField] protected AAGameEvent OnUpdateCoinEvent;
        [SerializeField] protected GlobalAnimationCurved animCurved;
        [SerializeField] protected GlobalPlayerPrefsInt level;
        [SerializeField] protected GlobalFloat VALUE_TO_USE;
        [SerializeField] protected Text textPrice;
        [SerializeField] protected Text textLevel;

        protected int price;

        /// <summary>
        /// Persisted under a key built from NAME, so buttons sharing a NAME share the flag; it
        /// stays false until the first level increase and gates the hand tutorial.
        /// </summary>
        bool alreadyUpdatedOneTime
        {
            get => PlayerPrefsX.GetBool(NAME.value + "_alreadyUpdatedOneTime", false);
            set => PlayerPrefsX.SetBool(NAME.value + "_alreadyUpdatedOneTime", value);
        }

        [SerializeField] protected CanvasGroup canvasGroup;
        [SerializeField] protected GlobalListColor colors;
        [SerializeField] protected GlobalListColor RVColors;
        /// <summary>
        /// Reads price as UpdatePrice last set it, so the result is current only after a refresh.
        /// </summary>
        public bool buttonActivated => coin.currentAmount >= price;
        [SerializeField] protected Transform button;

        const float defaultScale = 0.75f;

        public virtual void Awake()
        {
            UpdateButtonDatas();
            // 0.65 × 0.75 gives 0.4875 for buttons not yet available, and 0.75 otherwise.
            transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * defaultScale * Vector3.one;
            if(AVAILABLE_SOON)
            {
                AvailableSoonLogic();
            }
        }
        public virtual void Start()
        {
            UpdateButtonDatas();
        }

        public virtual void AvailableSoonLogic()
        {
            transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * defaultScale * Vector3.one;
            //paint button in grey:
            foreach (var image in imagesToGreyScaleIfSoon)
            {
                // The grey colour is built with alpha 1, so any transparency in the image colour
                // is lost.
                var grayScale = image.color.grayscale;
                if(AVAILABLE_SOON)
                {
                    image.color = new Color(grayScale, grayScale, grayScale);
                }
            }
            //Disable group:
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;//Should absorb touch
            canvasGroup.interactable = false;//Should not handle onClick

            textPrice.gameObject.SetActive(false);
            textLevel.gameObject.SetActive(false);

            isRewarded = false;
        }

        public virtual void OnTotalCoinsUpdated()
        {

        }

        public virtual void UpdateButtonDatas()
        {
            transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * defaultScale * Vector3.one;

            AVAILABLE_SOON_GO.SetActive(AVAILABLE_SOON);
            if (AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                buttonUpgradeTuto.gameObject.SetActive(false);
                rvText.SetActive(false);
                textPrice.gameObject.SetActive(false);
                return;
            }

            transform.localScale = defaultScale * Vector3.one;

            UpdatePrice();

            UpdateTexts();

            UpdateCanvasGroup();

            UpdateDatas();

            // The hand tutorial appears only for an affordable, active button that has never been
            // upgraded and whose prerequisite, if any, is above level 0.
            if (buttonActivated && !alreadyUpdatedOneTime && gameObject.activeInHierarchy && (upgradableIfUnlocked == null || upgradableIfUnlocked._level > 0))
            {
                isShowingHandTuto = true;
                buttonUpgradeTuto.gameObject.SetActive(true);
                onShowHandTutoUpgrade.Raise();

            }
            else
            {
                isShowingHandTuto = false;
                buttonUpgradeTuto.gameObject.SetActive(false);
            }

            transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * defaultScale * Vector3.one;

            if (!AVAILABLE_SOON)
            {
                // isRewarded was just set by UpdateCanvasGroup and picks between the video label
                // and the price label.
                rvText.SetActive(isRewarded);
                textPrice.gameObject.SetActive(!isRewarded);
            }
            else
            {
                rvText.SetActive(false);
                textPrice.gameObject.SetActive(false);
            }
        }
        public virtual void UpdateDatas()
        {
            if (AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                return;
            }

            VALUE_TO_USE.value = GetValuePourcentForLevel(_level);
        }

        public virtual float GetValuePourcentForLevel(int level)
        {
            // Samples the curve at the raw level and clamps the result to 0–1; UpdateDatas stores
            // it in VALUE_TO_USE for other code to read.
            return Mathf.Clamp01(animCurved.value.Evaluate(level));
        }

        public virtual void UpdateTexts()
        {
            if (AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                return;
            }

            //Set texts:
            textPrice.text = string.Format("{0}", price);
            // Levels are shown one-based: stored level 0 appears as LVL 1 with the default format.
            textLevel.text = string.Format(stringLevel, _level + 1);
        }

        bool isRewarded = false;
        public virtual void UpdateCanvasGroup()
        {
            if (AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                return;
            }

            // The colour lists are indexed in step with imagesToGreyScaleIfSoon, so colors and
            // RVColors need at least as many entries.
            if (upgradableIfUnlocked != null && upgradableIfUnlocked._level <= 0)
            {
                //Unrechable:
                for (int i = 0; i < imagesToGreyScaleIfSoon.Count; i++)
                {
                    imagesToGreyScaleIfSoon[i].color = colors.value[i];
                }

                canvasGroup.alpha = 0.35f;
                canvasGroup.blocksRaycasts = true;//Should absorb touch
                canvasGroup.interactable = false;//Should not handle onClick
                isRewarded = false;
            }
            else if (!buttonActivated || (ABTestHandler.instance != null && ABTestHandler.instance.FS_UPGRADE && _upgradeDoneSinceLastRV >= 2 && (AASauce.adsManager.IsReadyRewardedVideo(gameObject.name == "OFFLINE EARNINGS  Upgrade Button" ? "home_mfzs" : "fast_mfzs") && _currentLevel.currentLevel > 1)))
            {
                // Reached when the player cannot pay, or, with the FS_UPGRADE flag on, after two
                // or more paid upgrades since the last video while one is ready. A ready video
                // past level 1, with its placement chosen from the GameObject's name, turns the
                // button into a free rewarded upgrade even if the player could pay. Otherwise the
                // button is dimmed to 35% and not clickable.
                if (AASauce.adsManager.IsReadyRewardedVideo(gameObject.name == "OFFLINE EARNINGS  Upgrade Button" ? "home_mfzs" : "fast_mfzs") && _currentLevel.currentLevel > 1)
                {

                    //reward video !
                    for (int i = 0; i < imagesToGreyScaleIfSoon.Count; i++)
                    {
                        imagesToGreyScaleIfSoon[i].color = RVColors.value[i];
                    }

                    canvasGroup.alpha = 1f;
                    canvasGroup.blocksRaycasts = true;//Should absorb touch
                    canvasGroup.interactable = true;//Should handle onClick

                    isRewarded = true;
                }
                else
                {
                    for (int i = 0; i < imagesToGreyScaleIfSoon.Count; i++)
                    {
                        imagesToGreyScaleIfSoon[i].color = colors.value[i];
                    }

                    canvasGroup.alpha = 0.35f;
                    canvasGroup.blocksRaycasts = true;//Should absorb touch
                    canvasGroup.interactable = false;//Should not handle onClick

                    isRewarded = false;
                }
            }
            else
            {
                // Affordable with no video offer: full opacity and the normal colours.
                for (int i = 0; i < imagesToGreyScaleIfSoon.Count; i++)
                {
                    imagesToGreyScaleIfSoon[i].color = colors.value[i];
                }

                canvasGroup.alpha = 1f;
                canvasGroup.blocksRaycasts = true;//Should absorb touch
                canvasGroup.interactable = true;//Should handle onClick

                isRewarded = false;

            }
        }

        public virtual void UpdatePrice()
        {
            if (AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                return;
            }

            price = GetPrice(_level);
        }
        int GetPrice(int level)
        {
            // With the defaults, level 0 costs 20 + (int)(20 × 1.5 + 0) = 50 and level 3 costs 20
            // + (int)(30 + 60) = 110; each level adds 20, and priceMult only scales the constant
            // term.
            return price0 + (int)(priceBase * priceMult + level * 20);
        }
        /// <summary>
        /// Static, so paid upgrades on every button count toward the same video offer;
        /// ShowRewardedVideoCallback resets it to 0.
        /// </summary>
        static int _upgradeDoneSinceLastRV = 0;
        public virtual void OnClicked()
        {
            if(AVAILABLE_SOON)
            {
                AvailableSoonLogic();
                return;
            }

            //button:
            if (!buttonActivated && !isRewarded)
            {
                UpdateButtonDatas();//we clicked by default: force update datas button !
                return;
            }

            // A rewarded click clears the tutorial flag first, so only a paid click raises
            // onHideHandTutoUpgrade when the hand was showing.
            if (isRewarded)
            {
                isShowingHandTuto = false;
            }

            if(isShowingHandTuto)
            {
                onHideHandTutoUpgrade.Raise();
            }
            isShowingHandTuto = false;

            if (isRewarded)
            {
                isRewarded = false;
                //offline !
                adsReward.instence.AdSucceed.RemoveAllListeners();
                // AdSucceed was cleared just above, so on success only this button's callback,
                // added right after the show call, runs.
                AdManagerAndriod.onShowVedioAds(adsReward.instence.AdVideoName);
                adsReward.instence.AdSucceed.AddListener(delegate ()
                {
                    ShowRewardedVideoCallback(true);
                });
            }
            else
            {
                //normal !
                DOVirtual.DelayedCall(0.2f, () => _upgradeDoneSinceLastRV++);
                // The counter rises 0.2 s after the click, before the 0.3 s press animation in
                // OnClickedLogic ends and refreshes the button.
                coin.Remove(price);
                OnUpdateCoinEvent.Raise();
                OnClickedLogic();
            }
        }
        public virtual void ShowRewardedVideoCallback(bool success)
        {
            if (success)
            {
                Dictionary<string, object> eventValues = new Dictionary<string, object>();
                eventValues["source"] = "Incremental";
                CyveBex.TrackCustomEvent("RV_Watched", eventValues);
                // A watched video resets the shared counter and grants the level without taking
                // coins.
                _upgradeDoneSinceLastRV = 0;
                OnClickedLogic();
            }
            else
            {
                // A failed video only refreshes the button; no coins are taken.
                UpdateButtonDatas();
            }
        }
        public virtual void OnClickedLogic()
        {
            //LOGIC !
            UpdatePrice();
            // The competence event fires 0.1 s later and ignores Time.timeScale.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                onUpgradeCompetence.Raise(NAME.value);
            }).SetUpdate(true);

            // UpdatePrice ran before this increment, so the new level's price only arrives through
            // UpdateButtonDatas after the animation.
            _level++;

            HapticHelper.Success();
            SoundManager.PlayFX("SOUND UPGRADE");

            IMenuManager.DOCongratsLONG(PerfectMessages.GetPerfectMessage());

            // Two yoyo loops of 0.15 s squeeze the button to 0.7 and back over 0.3 s, then refresh
            // it at the new level.
            transform.DOScale(0.7f, 0.15f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                UpdateButtonDatas();
            });
        }
    }
}
