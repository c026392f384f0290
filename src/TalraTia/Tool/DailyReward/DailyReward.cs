/*
 * Holds one day's reward. DailyReward is the serializable form used by the popup. It resolves its
 * Reward asset from the id in a DailyRewardServer, and copies the skin flag and multiplier from
 * it.
 */
using System.Linq;
using UnityEngine;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.DailyReward
{
    
    [System.Serializable]
    public class DailyReward
    {
        public Reward reward;
        public bool isSkinReward;
        /// <summary>
        /// Set by CyclePopup from the login day and session counts. It drives both the visuals and
        /// the collect on quit.
        /// </summary>
        public bool hasBeenCollected;
        public float multiplier=1;

        public void Initialize(DailyRewardServer _dailyRewardServer)
        {
             // Loads every Reward under Resources "Data" on each call; reward stays null when no
             // id matches.
             reward = Resources.LoadAll<Reward>("Data").FirstOrDefault(x => x.id==_dailyRewardServer.rewardId);
             isSkinReward = _dailyRewardServer.isSkinReward;
             multiplier = _dailyRewardServer.multiplier;
        }
    }

    public class DailyRewardServer
    {
        public int rewardId;
        public bool isSkinReward;
        public float multiplier=1;

        public DailyRewardServer()
        {
            // int.MinValue means no reward id is set, so Initialize finds no match unless some
            // Reward uses that id.
            rewardId = int.MinValue;
            isSkinReward = false;
            multiplier = 1;
        }
    }
}
