using System;
using System.Collections.Generic;
using DG.Tweening;
using TalraTia.Tech.Items;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// The coins of the current level, kept in the level scene so each level starts at 0. The level
    /// adds to coinsEarned; the x5 claim's count-up adds one a coin (onCollectCoin) up to five times
    /// them, and the claim's coin flight (SpawnUICoins with giveCoinsEarned) pays them into the main
    /// currency when it lands.
    /// </summary>
    public class RewardManager : MonoBehaviour
    {
        public static RewardManager instance;

        [NonSerialized] public int coinsEarned;

        [SerializeField] private Coin coinPrefab;
        [SerializeField] private RectTransform uiCoinPrefab;
        [SerializeField] private float uiCoinSpread = 100f;
        [SerializeField] private float uiCoinDuration = .6f;
        [SerializeField] private float uiCoinDelay = .02f;

        private const int maxUICoins = 50;

        private readonly List<Flight> flights = new List<Flight>();

        private RewardManagerSettings settings => RewardManagerSettings.instance;

        /// <summary>
        /// One coin flight: its icons still in the air and what happens when the last one lands.
        /// </summary>
        private class Flight
        {
            public readonly List<RectTransform> coins = new List<RectTransform>();
            public Action onDone;
            public bool giveCoinsEarned;
        }

        private void Awake()
        {
            instance = this;
            if (coinPrefab)
            {
                coinPrefab.InitPool();
            }
        }

        /// <summary>
        /// Listener of onCollectCoin: a coin of the claim's count-up joins the level's coins, which
        /// the coin flight that follows pays.
        /// </summary>
        public void OnCollectCoin()
        {
            coinsEarned++;
        }

        /// <summary>
        /// Sets the level's coins, e.g. to an offline payout that a coin flight then pays. Does
        /// nothing while no level scene has a RewardManager.
        /// </summary>
        public static void ForceCoinsEarned(int coins)
        {
            if (instance)
            {
                instance.coinsEarned = coins;
            }
        }

        /// <summary>
        /// A coin of the level from the pool, under parent; collecting it adds it to coinsEarned.
        /// </summary>
        public static Coin SpawnCoin(Vector3 position, Quaternion rotation, Transform parent)
        {
            var coin = instance.coinPrefab.GetPooledInstance<Coin>(position, rotation);
            coin.transform.SetParent(parent, true);
            return coin;
        }

        /// <summary>
        /// Coin icons burst around from and fly to to, each one pulsing target as it lands; when the
        /// last has landed, giveCoinsEarned pays coinsEarned into the main currency (then 0), and
        /// onDone is called. coinCount icons fly, at most 50, and with giveCoinsEarned no more than
        /// the coins paid. Without a RewardManager, onDone is called at once.
        /// </summary>
        public static void SpawnUICoins(RectTransform from, RectTransform to, RectTransform target, Action onDone,
            bool ignoreTimeScale, bool giveCoinsEarned, int coinCount)
        {
            if (!instance)
            {
                onDone?.Invoke();
                return;
            }

            instance._SpawnUICoins(from, to, target, onDone, ignoreTimeScale, giveCoinsEarned, coinCount);
        }

        private void _SpawnUICoins(RectTransform from, RectTransform to, RectTransform target, Action onDone,
            bool ignoreTimeScale, bool giveCoinsEarned, int coinCount)
        {
            var flight = new Flight { onDone = onDone, giveCoinsEarned = giveCoinsEarned };
            flights.Add(flight);

            int count = giveCoinsEarned ? Mathf.Min(coinCount, coinsEarned) : coinCount;
            count = Mathf.Clamp(count, 1, maxUICoins);
            for (int i = 0; i < count; i++)
            {
                var coin = Instantiate(uiCoinPrefab, transform);
                coin.position = from.position + new Vector3(Random.Range(-uiCoinSpread, uiCoinSpread), Random.Range(-uiCoinSpread, uiCoinSpread), 0f);
                coin.localScale = Vector3.zero;
                flight.coins.Add(coin);

                coin.DOScale(1f, .2f).SetDelay(i * uiCoinDelay).SetUpdate(ignoreTimeScale);
                coin.DOMove(to.position, uiCoinDuration).SetDelay(.25f + i * uiCoinDelay).SetEase(Ease.InBack)
                    .SetUpdate(ignoreTimeScale).OnComplete(() =>
                    {
                        flight.coins.Remove(coin);
                        Destroy(coin.gameObject);
                        if (target)
                        {
                            target.DOKill(true);
                            target.DOPunchScale(.2f * Vector3.one, .15f).SetUpdate(ignoreTimeScale);
                        }

                        if (flight.coins.Count == 0)
                        {
                            Land(flight);
                        }
                    });
            }
        }

        /// <summary>
        /// Ends every coin flight at once, as if it had landed: the icons go, the coins it carries are
        /// paid and its onDone is called, so a cancelled claim still pays and moves on.
        /// </summary>
        public void CancelCurrentAnim()
        {
            foreach (var flight in flights.ToArray())
            {
                foreach (var coin in flight.coins)
                {
                    coin.DOKill();
                    Destroy(coin.gameObject);
                }
                flight.coins.Clear();
                Land(flight);
            }
        }

        private void Land(Flight flight)
        {
            if (!flights.Remove(flight))
            {
                return;
            }

            if (flight.giveCoinsEarned)
            {
                if (settings.useCoins && coinsEarned > 0)
                {
                    CurrencyManager.Instance.AddToCurrency(coinsEarned, CurrencyManager.Instance.MainCurrency);
                }
                coinsEarned = 0;
            }

            flight.onDone?.Invoke();
        }
    }
}
