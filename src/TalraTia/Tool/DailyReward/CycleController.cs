/*
 * Runs the daily-reward flow on a scene object. Start registers Initialize with
 * RemoteConfigHelper. Initialize ties the CycleData asset to the managers, advances the stored
 * login day, restarts the cycle when one is due, and shows the popup only while today's reward is
 * unclaimed. Every collect entry point goes through CollectMultiplied, which marks the reward
 * claimed, grants or animates the item and raises itemCollected and packCollected. NextDay moves
 * the clock on and reruns Initialize, and ResetDay wipes the stored day and all claim state.
 */
using UnityEngine;

using TalraTia.Tech;
using TalraTia.Tech.Times;
using TalraTia.Tech.Items;
using TalraTia.Tool.CalroRexHelper;
using VooTune = CyveBexSdk.Internal.CalroRex;

namespace TalraTia.Tool.DailyReward
{
    public class CycleController : AnalyticsMonoBehaviour, IMetaCollectorAnalytics, IAnalyticsObservable
    {
        public bool displayAtStart = true;
        public CycleData cycleData;
        public CyclePopup cyclePopup;

        private TimeManager timeManager;

        public event PackEvent packCollected;
        public event ItemCollectEvent itemCollected;

        private void Start()
        {
            RemoteConfigHelper.SubscribeAndInit(Initialize);
        }

        /// <summary>
        /// NextDay also calls this. The _error argument is not read here.
        /// </summary>
        public void Initialize(string _error = "")
        {
            if (timeManager == null)
            {
                timeManager = TimeManager.Instance;
            }

            CycleDataServer cycleDataServer = null;

            if (CalroRexSettings.Data.IsRemoteConfigsEnable)
            {
                cycleDataServer = VooTune.RemoteConfig.RemoteConfigManager.Instance.GetItem<CycleDataServer>();
            }

            // The managers are set even with remote config off; no server value is read then.
            cycleData.Initialize(cycleDataServer);

            // This must come before ResetCycle and GetDailyReward, because both read the stored
            // login day that this call may have just raised.
            CycleData.IncreaseCurrentLoginDay();

            // A login day of 0 means no day has been counted yet, so there is no cycle to reset
            // and GetDailyReward returns null.
            if (cycleData.CurrentLoginDay > 0)
            {
                cycleData.ResetCycle();
            }

            if (cyclePopup)
            {
                cyclePopup.Initialize();

                DailyReward dailyReward = cycleData.GetDailyReward();

                // The popup shows only when displayAtStart allows it and today's reward exists and
                // is unclaimed. A claimed or missing reward hides it.
                if (displayAtStart && dailyReward != null && !dailyReward.hasBeenCollected)
                {
                    DisplayPopup();
                }
                else
                {
                    HidePopup();
                }
            }
        }

        public void DisplayPopup()
        {
            if (cyclePopup)
            {
                cyclePopup.Show();
            }
        }

        public void HidePopup()
        {
            if (cyclePopup)
            {
                cyclePopup.Hide();
            }
        }

        public void CollectInstant()
        {
            CollectMultiplied(1, true);
        }

        public void Collect()
        {
            CollectMultiplied(1);
        }

        /// <summary>
        /// Claims today's reward once. The amount is the first pack content times _multiplier,
        /// truncated by the int casts: 90 with multiplier 3 gives 270, and 45 with 1.5 gives 67.
        /// </summary>
        public void CollectMultiplied(float _multiplier, bool _instant = false)
        {
            DailyReward dailyReward = cycleData.GetDailyReward();

            if (dailyReward == null) return;

            if (!dailyReward.hasBeenCollected)
            {
                Item item = ItemManager.Instance.GetItem(dailyReward.reward.contents[0].id);
                double amount = dailyReward.reward.contents[0].amount * _multiplier;

                // The reward is flagged before anything is granted, so a second call on the same
                // day takes the else branch and only hides the popup.
                dailyReward.hasBeenCollected = true;

                // The instant path grants the item directly and does no popup work.
                if (_instant)
                {
                    item.Collect((int)amount);

                    itemCollected?.Invoke(item.id, dailyReward.reward.id, item.name, (int)amount, "DailyReward");
                    packCollected?.Invoke(dailyReward.reward.id, dailyReward.reward.name, "DailyReward");
                }
                else
                {
                    // Skins are granted here and shown in the claimer. Other items are handed to
                    // the popup animation with their amount, and this method does not call Collect
                    // for them.
                    if (item is Skin)
                    {
                        item.Collect((int)amount);

                        cyclePopup.ShowItemClaimer(item);
                    }
                    else
                    {
                        cyclePopup.LaunchCollectAnimation(item, (int)amount);
                    }

                    itemCollected?.Invoke(item.id, dailyReward.reward.id, item.name, (int)amount, "DailyReward");
                    packCollected?.Invoke(dailyReward.reward.id, dailyReward.reward.name, "DailyReward");
                }
            }
            else
            {
                HidePopup();
            }
        }

        /// <summary>
        /// A completed run pays claimMultiplier times the amount (3 with the asset defaults).
        /// Otherwise the normal single amount is collected.
        /// </summary>
        public void OnRVCompleted(bool _completed)
        {
            if (_completed)
            {
                CollectMultiplied(cycleData.claimMultiplier);
            }
            else
            {
                Collect();
            }
        }

        /// <summary>
        /// Initialize is rerun after the day count changes, so the login-day counter, cycle reset
        /// and popup state are worked out again against it.
        /// </summary>
        public void NextDay()
        {
            TimeManager.IncreaseDayCount();

            Initialize();
        }

        /// <summary>
        /// Clears the time values, the stored login day and every claim flag. The popup stays as it
        /// is until Initialize runs again.
        /// </summary>
        public void ResetDay()
        {
            TimeManager.ResetValues();
            CycleData.ResetCurrentLoginDay();
            cycleData.ResetHasBeenCollectedValues();
        }
    }
}
