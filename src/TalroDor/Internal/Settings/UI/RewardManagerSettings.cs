using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    /// <summary>
    /// How the reward manager pays the coins of a level.
    /// </summary>
    [CreateAssetMenu(fileName = "RewardManagerSettings", menuName = "AA/RewardManagerSettings")]
    public class RewardManagerSettings : SOSingleton<RewardManagerSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        /// <summary>
        /// Whether the game pays coins at all, and whether a completed level pays its coins.
        /// </summary>
        public bool useCoins = true;
        public bool giveCoinsWhenLevelCompleted = true;
    }
}
