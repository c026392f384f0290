/*
 * Generic pooled spawner: Awake sets up the prefab's pool under the pool manager, Start spawns one
 * instance at each serialized local position, and both reload handlers despawn through the
 * prefab's pool.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal {
    [RequireComponent (typeof (AAGameEventListener_OnMainSceneWillBeReloaded))]
    public class Spawnable<T> : AAMonoBehaviour where T : PooledPrefabMonobehavior {

        [SerializeField]
        private T prefab;

        [SerializeField]
        private List<Vector3> localPositions;

        [SerializeField]
        private List<T> spawnedList;

        protected virtual void Awake () {
            spawnedList = new List<T> ();
            prefab.InitPool (AAPoolManager.instance.transform);
        }

        protected virtual void Start () {
            SpawnAll ();
        }

        /// <summary>
        /// Starts a fresh list, so spawnedList tracks only the latest batch.
        /// </summary>
        public virtual void SpawnAll () {
            spawnedList = new List<T> ();
            foreach (var pos in localPositions) {
                spawnedList.Add (Spawn (pos));
            }
        }

        public virtual void MainSceneWillBeReloaded () {
            DespawnAll ();
        }

        public virtual void AAGameEvent_MainSceneWillBeReloaded () {
            DespawnAll ();
        }

        public virtual T Spawn (Vector3 localPosition) {
            var spawned = prefab.GetPooledInstance<T> ();
            // The world position kept by SetParent is overwritten next, so the instance ends at
            // localPosition relative to this spawner.
            spawned.transform.SetParent (transform, true);
            spawned.transform.localPosition = localPosition;
            spawned.gameObject.SetActive (true);
            return spawned;
        }

        protected virtual void DespawnAll () {
            prefab.DespawnAll ();
        }
    }
}
