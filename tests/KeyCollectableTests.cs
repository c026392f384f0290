using TalraTia.Tech.ChestRoom;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A chest-room key spawned on the track by AAPoolManager, as the level asks for it, and
    /// collected by the racer.
    /// </summary>
    public class KeyCollectableTests : EngineTest
    {
        readonly CurrentLevel currentLevel = Asset<CurrentLevel>("CurrentLevel");
        ChestRoomKeysManager keysManager;
        Transform level;
        Collider racer;
        Collider obstacle;

        public KeyCollectableTests()
        {
            var savedLevel = Asset<GlobalPlayerPrefsInt>("currentLevel");
            // CurrentLevel reads its number from this saved value. The 4 set here is the level the
            // collected key is later checked to record.
            Set(currentLevel, "m_currentLevel", savedLevel);
            savedLevel.value = 4;

            // BuildScene runs when scene 1 loads. The objects it makes, AAPoolManager.instance
            // included, exist only after the load and the step.
            EngineLoop.AddScene(1, "Game", BuildScene);
            SceneManager.LoadScene(1);
            EngineLoop.Step();
        }

        void BuildScene()
        {
            keysManager = new GameObject("ChestRoomKeysManager").AddComponent<ChestRoomKeysManager>();
            Set(keysManager, "currentLevel", currentLevel);

            var pools = new GameObject("AAPoolManager").AddComponent<AAPoolManager>();
            pools.textScoreInGamePrefab = Pooled<ITextScoreInGame>("TextScore");
            pools.deathFXPrefab = Pooled<TimedFXPoolObject>("DeathFX");
            pools.boostFXPrefab = Pooled<TimedFXPoolObject>("BoostFX");
            pools.CoinCollectedFXPrefab = Pooled<TimedFXPoolObject>("CoinFX");
            pools.keyCollectablePrefab = EngineLoop.Prefab(() =>
            {
                var go = new GameObject("Key");
                go.AddComponent<SphereCollider>().isTrigger = true;
                // The pooled key gets the same CurrentLevel asset as the keys manager, so both see
                // level 4.
                Set(go.AddComponent<KeyCollectable>(), "currentLevel", currentLevel);
                return go;
            }).GetComponent<KeyCollectable>();

            level = new GameObject("Level").transform;
            // Only this tagged Player body collects keys. The untagged obstacle below checks that
            // other colliders collect nothing.
            var body = new GameObject("Player") { tag = "Player" };
            body.transform.SetParent(level, false);
            racer = body.AddComponent<BoxCollider>();
            obstacle = new GameObject("Obstacle").AddComponent<BoxCollider>();
        }

        static T Pooled<T>(string name) where T : PooledPrefabMonobehavior
        {
            return EngineLoop.Prefab(() => new GameObject(name).AddComponent<T>().gameObject).GetComponent<T>();
        }

        [Fact]
        public void TheRacerCollectsTheSpawnedKeyOnceForTheCurrentLevel()
        {
            var key = AAPoolManager.instance.SpawnKeyCollectable(level, new Vector3(0f, 2f, 30f));
            Assert.Same(level, key.transform.parent);
            Assert.Equal(new Vector3(0f, 2f, 30f), key.transform.position);
            int collected = 0;
            keysManager.OnKeyCollected += () => collected++;

            var keyCollider = key.GetComponent<Collider>();
            // A contact from the untagged obstacle must leave the key count at zero.
            Physics.BeginContact(obstacle, keyCollider);
            Assert.Equal(0, keysManager.CurrentKeys);

            Physics.BeginContact(racer, keyCollider);
            // A second contact with the same key must not count it again.
            Physics.BeginContact(racer, keyCollider);
            Assert.Equal(1, collected);
            Assert.Equal(1, keysManager.CurrentKeys);
            Assert.Equal(4, PlayerPrefs.GetInt(ChestRoomKeysManager.LAST_COLLECTED_KEY_LEVEL));
            // key == null uses Unity's overloaded equality. It is true only once the destroy has
            // taken effect, which needs this step.
            EngineLoop.Step();
            Assert.True(key == null);
        }

        [Fact]
        public void TheThirdKeyMakesTheRoomOpenable()
        {
            for (int i = 0; i < 3; i++)
            {
                var key = AAPoolManager.instance.SpawnKeyCollectable(level, Vector3.forward * 30f);
                // The room stays closed before each of the three contacts. Only the third key
                // opens it.
                Assert.False(keysManager.HasEnoughKey());
                Physics.BeginContact(racer, key.GetComponent<Collider>());
            }
            Assert.True(keysManager.HasEnoughKey());
            // The running total is kept in PlayerPrefs, so it outlives the scene.
            Assert.Equal(3, PlayerPrefs.GetInt(ChestRoomKeysManager.TOTAL_COLLECTED_KEY));
        }
    }
}
