using System;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// A coin of the level, from RewardManager.SpawnCoin's pool.
    /// </summary>
    public class Coin : RewardPrefab
    {
        /// <summary>
        /// Adds the coin to the level's coins, calls callback and goes back to the pool; every coin
        /// counts one, whatever the index.
        /// </summary>
        public override void OnCollect(int index = 0, Action callback = null)
        {
            RewardManager.instance.coinsEarned++;
            callback?.Invoke();
            ReturnToPool();
        }
    }
}
