/*
 * A shop button that grants a purchase after a rewarded video and then locks for a 120-second
 * cooldown. ShowRewardedVideo plays an ad through AdManagerAndriod and registers one AdSucceed
 * listener. That listener hands OnComplete to CyveBex. On success OnComplete logs an event,
 * requests the purchase and starts countdown DaoJiShi1 on adsReward. Update reads that counter
 * every frame to show either the free label or the time left, and sets the button's state to
 * match.
 */
namespace TalraTia.Tool.Shop
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using TalraTia.Tech.Items;

    public class RVOnlyButton : MonoBehaviour
    {
        public Button buttonPicker;

        private CurrencyManager currencyManager;

        /// <summary>
        /// Label that shows either the free text or the m:ss cooldown.
        /// </summary>
        public Text PiFuDaojiShiOrFree;


        private void OnDestroy()
        {
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
        }

        public void UpdateValue()
        {
            if (currencyManager == null)
            {
                currencyManager = CurrencyManager.Instance;
            }
            UpdateInteractivity();

            // Removing first keeps repeated UpdateValue calls from stacking duplicate handlers.
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoaded;
        }

        public void UpdateInteractivity()// 没用
        {
        }

        private void OnRewardedVideoLoaded(string _adUnit)
        {
            // Unity's overloaded equality makes this false once the component is destroyed,
            // guarding late ad callbacks.
            if (this != null)
            {
                if (buttonPicker != null)
                {
                    buttonPicker.interactable = true;
                }
            }
        }

        public void ShowRewardedVideo()
        {
            // Clearing first ensures one ad success triggers only this button's handler.
            adsReward.instence.AdSucceed.RemoveAllListeners();//防止删不掉

            AdManagerAndriod.onShowVedioAds(adsReward.instence.AdVideoName);

            adsReward.instence.AdSucceed.AddListener(delegate
            {

                if (currencyManager == null)
                {
                    currencyManager = CurrencyManager.Instance;
                }
                CyveBex.ShowRewardedVideo(OnComplete, "skin");
            });
        }

        private void OnComplete(bool _onComplete)
        {
            if (_onComplete)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["source"] = "RVSkin";
                CyveBex.TrackCustomEvent("RV_Watched", parameters);

                Shop.Instance.RequestPurchase();
                adsReward.instence.StartDaoJiShi1();
            }
            // Runs whether or not the video completed, so the button is disabled either way.
            buttonPicker.interactable = false;//表情包选择那边获取时会统一检测，这个写这里是让冷却时隐藏按钮用的
        }


        private void Update()
        {
            // The value stays at 120 only while the counter reads zero, which is the idle, free
            // state.
            int remainingSeconds = (int)(120 - adsReward.instence.DaoJiShi1);
            if (remainingSeconds == 120)
            {
                buttonPicker.interactable = true;
                PiFuDaojiShiOrFree.text = "免费";
            }
            else
            {
                //得到分钟数
                int minutes = Mathf.FloorToInt(remainingSeconds / 60f);
                //得到秒数
                int seconds = Mathf.FloorToInt(remainingSeconds - (minutes * 60));

                //拼接字符串
                string formatTime = string.Format("{0:0}:{1:00}", minutes, seconds);

                // Example: 75 seconds left gives minutes 1, seconds 15, shown as "1:15".
                PiFuDaojiShiOrFree.text = formatTime;
                buttonPicker.interactable = false;
            }
        }


    }
}
