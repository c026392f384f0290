/*
 * Central factory for gameplay objects, published through a static instance that Awake sets. Awake
 * also primes the pools for the in-game score text and the three timed effects, parented under
 * this transform. Effects and score text are taken from those pools and set up by their own Init
 * methods. Mesh benders, colliders, splines, keys and drawing boards are made fresh with
 * Instantiate each time. DespawnAll returns only pooled objects, so callers must wait until Awake
 * has run, because instance stays null until then.
 */
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using System;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [Serializable]
    public class AAPoolManager : IAAPoolManager
    {
        #region Singleton

        /// <summary>
        /// Assigned only in Awake, so with several managers the one that woke last is the one
        /// returned.
        /// </summary>
        static AAPoolManager _instance;

        public static AAPoolManager instance
        {
            get { return _instance; }
        }

        #endregion

        public ITextScoreInGame textScoreInGamePrefab;

        public TimedFXPoolObject deathFXPrefab;
        public TimedFXPoolObject boostFXPrefab;
        public TimedFXPoolObject CoinCollectedFXPrefab;

        public KeyCollectable keyCollectablePrefab;

        public DrawingBoard DrawingBoardPrefab;

        public MeshBender meshBenderPrefab;
        public SplineMeshColliderContainer SplineMeshColliderContainer;
        public Spline splinePrefab;

        /// <summary>
        /// The base Awake runs first, then the instance is published before the pools exist; a
        /// caller reaching instance from another Awake in between would find pools not yet
        /// initialised.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            _instance = this;
            InitPools();
        }

        void InitPools()
        {
            // Every pooled prefab gets this manager's transform as its pool root, so pooled
            // objects live under this object while idle.
            textScoreInGamePrefab.InitPool(transform);

            deathFXPrefab.InitPool(transform);
            boostFXPrefab.InitPool(transform);
            CoinCollectedFXPrefab.InitPool(transform);
        }

        /// <summary>
        /// Resets the local transform after parenting so the bender sits at the parent's origin
        /// with no rotation and unit scale, whatever values the prefab was saved with.
        /// </summary>
        public MeshBender GetNewMeshBender(Transform parent)
        {
            MeshBender bender = GameObject.Instantiate(meshBenderPrefab, parent);
            bender.transform.localPosition = Vector3.zero;
            bender.transform.localRotation = Quaternion.identity;
            bender.transform.localScale = Vector3.one;
            return bender;
        }

        public SplineMeshColliderContainer GetNewMeshCollider(Transform parent)
        {
            return GameObject.Instantiate(SplineMeshColliderContainer, parent);
        }

        public Spline GetNewSpline(Transform parent)
        {
            return GameObject.Instantiate(splinePrefab, parent);
        }

        /// <summary>
        /// All three effect spawners take an instance from the matching prefab's pool and let Init
        /// place it under newParent at position for the given duration.
        /// </summary>
        public TimedFXPoolObject SpawnDeathFX(Transform newParent, Vector3 position, float duration)
        {
            return deathFXPrefab.GetPooledInstance<TimedFXPoolObject>().Init(newParent, position, duration);
        }

        public TimedFXPoolObject SpawnBoostFX(Transform newParent, Vector3 position, float duration)
        {
            return boostFXPrefab.GetPooledInstance<TimedFXPoolObject>().Init(newParent, position, duration);
        }

        public TimedFXPoolObject SpawnCoinCollectedFX(Transform newParent, Vector3 position, float duration)
        {
            return CoinCollectedFXPrefab.GetPooledInstance<TimedFXPoolObject>().Init(newParent, position, duration);
        }

        /// <summary>
        /// Builds the label by appending the number, so prefix "+" with number 5 gives "+5", then
        /// forwards to the text overload.
        /// </summary>
        public ITextScoreInGame SpawnTextInGame(string prefix, int number, Vector3 position, Quaternion rotation)
        {
            return SpawnTextInGame(prefix + number.ToString(), position, rotation);
        }

        public ITextScoreInGame SpawnTextInGame(string text, Vector3 position, Quaternion rotation)
        {
            // The pooled text is set up from the text and position only; the rotation parameter is
            // not passed to INIT.
            return textScoreInGamePrefab.GetPooledInstance<ITextScoreInGame>().INIT(text, position);
        }

        public KeyCollectable SpawnKeyCollectable(Transform newParent, Vector3 position)
        {
            // Instantiated with no parent; Init receives the parent and position and handles
            // placement itself.
            return GameObject.Instantiate(keyCollectablePrefab).Init(newParent, position);
        }

        public DrawingBoard SpawnDrawingBoard(Transform newParent, Vector3 position)
        {
            // Parented on creation, then moved with the world-space position, so position is not
            // relative to newParent.
            var d = GameObject.Instantiate(DrawingBoardPrefab, newParent);
            d.transform.position = position;
            return d;
        }

        /// <summary>
        /// Clears the four pooled prefabs after the base despawn; objects made with plain
        /// Instantiate are left alone.
        /// </summary>
        public override void DespawnAll()
        {
            base.DespawnAll();

            textScoreInGamePrefab.DespawnAll();
            deathFXPrefab.DespawnAll();
            boostFXPrefab.DespawnAll();
            CoinCollectedFXPrefab.DespawnAll();
        }
    }
}
