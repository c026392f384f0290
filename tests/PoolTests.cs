/*
 * Checks the pooled timed effect: InitPool with a prepool count, instances handed out, returned
 * and reused, DespawnAll, and an effect that goes back by itself after its duration. Each test
 * builds its own prefab with EngineLoop.Prefab and its own pool parent, since xUnit makes a new
 * class instance per test.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PoolTests : EngineTest
    {
        readonly Transform poolParent = new GameObject("Pools").transform;

        TimedFXPoolObject Prefab(int prepool)
        {
            return EngineLoop.Prefab(() =>
            {
                var fx = new GameObject("BoostFX").AddComponent<TimedFXPoolObject>();
                fx.prepoolTotal = prepool;
                return fx.gameObject;
            }).GetComponent<TimedFXPoolObject>();
        }

        [Fact]
        public void AReturnedInstanceIsHandedOutAgainAndDespawnAllTakesTheRestBack()
        {
            var prefab = Prefab(2);
            prefab.InitPool(poolParent);
            var pool = prefab.poolInstanceForPrefab;
            Assert.Equal(2, pool.allObjects.Count);
            Assert.Equal(2, pool.availableObjects.Count);

            var first = prefab.GetPooledInstance<TimedFXPoolObject>();
            Assert.True(first.gameObject.activeSelf);
            first.ReturnToPool();
            Assert.False(first.gameObject.activeSelf);
            // The returned instance is inactive and is the next one handed out.
            Assert.Same(first, prefab.GetPooledInstance<TimedFXPoolObject>());

            var second = prefab.GetPooledInstance<TimedFXPoolObject>();
            var third = prefab.GetPooledInstance<TimedFXPoolObject>();
            // First is out again, second takes the one spare instance, and third makes a new one,
            // so the pool grows from 2 to 3.
            Assert.Equal(3, pool.allObjects.Count);
            prefab.DespawnAll();
            Assert.Equal(3, pool.availableObjects.Count);
            Assert.False(third.gameObject.activeSelf || second.gameObject.activeSelf);
        }

        [Fact]
        public void ATimedEffectGoesBackToItsPoolAfterItsDuration()
        {
            var prefab = Prefab(0);
            prefab.InitPool(poolParent);
            var target = new GameObject("Player").transform;
            // Init parents the effect to the target at the world position given, with 0.5 s to
            // live: still active at 0.4 s, back in the pool by 0.6 s.
            var fx = prefab.GetPooledInstance<TimedFXPoolObject>().Init(target, new Vector3(1, 2, 3), 0.5f);
            Assert.Same(target, fx.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), fx.transform.position);

            EngineLoop.Run(0.4f);
            Assert.True(fx.gameObject.activeSelf);
            EngineLoop.Run(0.2f);
            Assert.False(fx.gameObject.activeSelf);
            Assert.Contains(fx, prefab.poolInstanceForPrefab.availableObjects);
        }
    }
}
