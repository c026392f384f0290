/*
 * Holds the daily-reward cycle as a ScriptableObject asset: a list of per-day rewards plus the
 * base, daily-increase and claim-multiplier values that size them. Initialize caches the item,
 * shop, currency and time managers. When remote config is on, it also overwrites those values and
 * the reward list from server data. The login day is a counter in BinaryPrefs that
 * IncreaseCurrentLoginDay raises at most once per day. GetDailyReward maps that day onto a slot of
 * the list, computes the amount and rewrites the slot's first pack content to the item to grant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.Shop;
using TalraTia.Tool.CalroRexHelper;
using VooTune = CyveBexSdk.Internal.CalroRex;

namespace TalraTia.Tool.DailyReward
{
    [CreateAssetMenu(fileName = "CycleData", menuName = "TalraTia/Daily Reward/Cycle Data")]
    public class CycleData : ScriptableObject
    {
        /// <summary>
        /// Both the static and the instance members use this key, so every CycleData asset reads
        /// the same stored counter.
        /// </summary>
        private const string CurrentLoginDayKey = "CycleData_CurrentLoginDay";

        public double baseValue;
        public double dailyIncreaseValue;
        /// <summary>
        /// CycleController.OnRVCompleted uses this multiplier when a run completes.
        /// </summary>
        public int claimMultiplier;

        public int NumberOfDays
        {
            get
            {
                return dailyRewards.Count;
            }
        }

        [SerializeField] private List<DailyReward> dailyRewards;

        /// <summary>
        /// Read from BinaryPrefs on every access and 0 when nothing is stored. The asset does not
        /// cache it.
        /// </summary>
        public int CurrentLoginDay
        {
            get
            {
                return BinaryPrefs.GetInt(CurrentLoginDayKey, 0);
            }
        }

        /// <summary>
        /// Counts the days in the cycles finished before the current one. With 7 rewards and login
        /// day 9, floor((9 - 1) / 7) = 1, and 1 times 7 gives 7. Login days 1 to 7 give 0.
        /// </summary>
        public int CycleBaseQuantity
        {
            get
            {
                return (int)Math.Floor(((double)CurrentLoginDay - 1) / NumberOfDays) * NumberOfDays;
            }
        }

        public SubCategorySkinData subCategory;
        public Currency mainCurrency;

        private ItemManager itemManager;
        private CurrencyManager currencyManager;
        private Shop.Shop shop;
        private TimeManager timeManager;

        /// <summary>
        /// Unity editor reset: restores the default values, empties the reward list and takes the
        /// main currency from CurrencyManager when one is available.
        /// </summary>
        private void Reset()
        {
            baseValue = 30;
            dailyIncreaseValue = 30;
            claimMultiplier = 3;
            subCategory = null;

            dailyRewards = new List<DailyReward>();

            mainCurrency = null;

            if (currencyManager == null)
            {
                currencyManager = CurrencyManager.Instance;
            }

            if (currencyManager != null)
            {
                mainCurrency = currencyManager.MainCurrency;
            }
        }

        /// <summary>
        /// Must run before GetDailyReward or GetCurrentItem, which rely on the managers cached
        /// here.
        /// </summary>
        public void Initialize(CycleDataServer _cycleDataServer)
        {
            itemManager = ItemManager.Instance;
            shop = Shop.Shop.Instance;
            currencyManager = CurrencyManager.Instance;
            timeManager = TimeManager.Instance;

            LoadFromServer(_cycleDataServer);
        }

        /// <summary>
        /// Does nothing when remote config is off. A null server object keeps the asset's own
        /// scalar values, but the reward list is still loaded.
        /// </summary>
        void LoadFromServer(CycleDataServer _cycleDataServer)
        {
            if (CalroRexSettings.Data.IsRemoteConfigsEnable)
            {
                if (_cycleDataServer != null)
                {
                    baseValue = _cycleDataServer.baseValue;
                    dailyIncreaseValue = _cycleDataServer.dailyIncreaseValue;
                    claimMultiplier = _cycleDataServer.claimMultiplier;

                    // Looks up the skin sub-category and the currency by id among the assets under
                    // Resources/Data. When no id matches, FirstOrDefault returns null and that
                    // null replaces the asset's value.
                    subCategory = Resources.LoadAll<SubCategorySkinData>("Data").FirstOrDefault(x => x.id == _cycleDataServer.subCategorySkinDataId);
                    mainCurrency = Resources.LoadAll<Currency>("Data").FirstOrDefault(x => x.id == _cycleDataServer.currencyId);
                }

                LoadDailyRewardsFromServer();
            }
        }

        void LoadDailyRewardsFromServer()
        {
            if (!CalroRexSettings.Data.IsRemoteConfigsEnable) return;

            List<DailyRewardServer> dailyRewardsServer = VooTune.RemoteConfig.RemoteConfigManager.Instance.GetSubclassesItems<DailyRewardServer>();

            // A missing or empty server list leaves the asset's own rewards in place.
            if (dailyRewardsServer == null || dailyRewardsServer.Count == 0) return;

            dailyRewards = new List<DailyReward>();

            for (int n = 0; n < dailyRewardsServer.Count; n++)
            {
                DailyRewardServer dailyRewardServer = dailyRewardsServer[n];

                // Null entries are skipped, so NumberOfDays counts only the rewards actually
                // built.
                if (dailyRewardServer != null)
                {
                    DailyReward dailyReward = new DailyReward();

                    dailyReward.Initialize(dailyRewardServer);

                    dailyRewards.Add(dailyReward);
                }
            }
        }

        /// <summary>
        /// On day count 1 the counter goes up at the second session, and on later days at the first
        /// session. So the very first session leaves it at 0 and no reward is offered, while the
        /// second session makes it 1.
        /// </summary>
        public static void IncreaseCurrentLoginDay()
        {
            TimeManager tm = TimeManager.Instance;

            if (tm.DayCount == 1)
            {
                if (tm.DailySessionCount == 2)
                {
                    BinaryPrefs.SetInt(CurrentLoginDayKey, BinaryPrefs.GetInt(CurrentLoginDayKey, 0) + 1);
                }
            }
            else
            {
                if (tm.DailySessionCount == 1)
                {
                    BinaryPrefs.SetInt(CurrentLoginDayKey, BinaryPrefs.GetInt(CurrentLoginDayKey, 0) + 1);
                }
            }
        }

        public static void ResetCurrentLoginDay()
        {
            BinaryPrefs.DeleteKey(CurrentLoginDayKey);
        }

        public void ResetHasBeenCollectedValues()
        {
            foreach (DailyReward dailyReward in dailyRewards)
            {
                dailyReward.hasBeenCollected = false;
            }
        }

        /// <summary>
        /// Clears all claim flags on the first session of a day whose login day opens a cycle. With
        /// 7 rewards those are login days 1, 8, 15 and so on, since (8 - 1) % 7 is 0.
        /// </summary>
        public void ResetCycle()
        {
            if (timeManager.DailySessionCount <= 1 && (CurrentLoginDay - 1) % NumberOfDays == 0)
            {
                ResetHasBeenCollectedValues();
            }
        }

        public DailyReward GetDailyReward()
        {
            return GetDailyReward(CurrentLoginDay);
        }

        public DailyReward GetDailyReward(int _currentDay)
        {
            // The base amount comes from RewardAlgorithm before the slot is checked, and it is
            // discarded when null is returned.
            double amount = RewardAlgorithm.BasicCalcul(baseValue, dailyIncreaseValue, NumberOfDays, _currentDay);

            if (NumberOfDays > 0 && _currentDay > 0)
            {
                // Days wrap round the list: with 7 rewards, login day 9 uses index (9 - 1) % 7 =
                // 1, the second reward.
                DailyReward dailyReward = dailyRewards[(_currentDay - 1) % NumberOfDays];

                if (dailyReward != null && dailyReward.reward != null)
                {
                    amount = amount * dailyReward.multiplier;

                    Item item = itemManager.GetItem(dailyReward.reward.contents[0].id);
                    // The content defaults to the main currency. Amounts are truncated and never
                    // drop below 1: 45.7 gives 45 and 0.4 gives 1.
                    PackContent pc = new PackContent()
                    {
                        id = mainCurrency.id,
                        amount = amount > 1 ? (int)amount : 1
                    };

                    if (!dailyReward.isSkinReward)
                    {
                        // A non-skin reward keeps its own item only if that item is a currency.
                        // Any other item type is replaced by the main currency.
                        if (item is Currency)
                        {
                            pc.id = item.id;
                            pc.amount = amount > 1 ? (int)amount : 1;
                        }
                    }
                    else
                    {
                        Skin skin = item as Skin;

                        // If the item is not a skin, or the skin is already collected, the shop
                        // picks one from subCategory instead. If the shop finds none, the
                        // main-currency content stays.
                        if (skin == null || skin.IsCollected)
                        {
                            skin = shop.GetSkin(subCategory);
                        }

                        if (skin != null)
                        {
                            pc.id = skin.id;
                            pc.amount = 1;
                        }
                    }

                    // This writes into the shared reward in place, so the next call resolves its
                    // item from this content. A skin granted here is read back on that call and,
                    // once collected, replaced by another.
                    dailyReward.reward.contents[0] = pc;

                    return dailyReward;
                }
            }

            // Reached when there are no rewards, the login day is 0 or less, or the slot or its
            // reward is null.
            return null;
        }

        public Item GetCurrentItem()
        {
            DailyReward dailyReward = GetDailyReward();

            Item item = null;

            if (dailyReward != null)
            {
                item = itemManager.GetItem(dailyReward.reward.contents[0].id);
            }

            return item;
        }
    }

    /// <summary>
    /// Holds the values read from remote config. The defaults match those set by Reset, and
    /// LoadFromServer looks up the two ids.
    /// </summary>
    public class CycleDataServer
    {
        public double baseValue;
        public double dailyIncreaseValue;
        public int claimMultiplier;
        public int subCategorySkinDataId;
        public int currencyId;

        public CycleDataServer()
        {
            baseValue = 30;
            dailyIncreaseValue = 30;
            claimMultiplier = 3;
            subCategorySkinDataId = int.MinValue;
            currencyId = int.MinValue;
        }
    }
}
