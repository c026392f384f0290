/*
 * Keeps reusable instances of a prefab in an ObjectPool and hands them out typed. InitPool, called
 * on the prefab, creates the pool once and can pre-create instances, either in one call or spread
 * over frames by COInitPool. After that, the GetPooledInstance overloads draw from
 * poolInstanceForPrefab. Instances go back through ReturnToPool, and DespawnAll or a scene unload
 * prune entries whose objects Unity has destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using UnityEngine.SceneManagement;

/// <summary>
/// Scripts that implement this object are prefabs that are pooled and will be contained within the Pool class
/// </summary>
public class PooledPrefabMonobehavior : PrefabMonoBehavior
{
    /// <summary>
    /// Number of instances created and then returned at setup; zero or less skips pre-pooling.
    /// </summary>
    public int prepoolTotal;
    /// <summary>
    /// Frames waited between spawns in COInitPool; zero or less makes InitPool spawn everything in
    /// the same call.
    /// </summary>
    public int frameBetweenSpawn;
    /// <summary>
    /// Index after which COInitPool starts waiting, so instances 0 through this value spawn without
    /// delay.
    /// </summary>
    public int numOfInstanceWithNoWait;

    public ObjectPool poolInstanceForPrefab;

    /// <summary>
    /// Pool this instance belongs to; when it is unset, ReturnToPool destroys the object instead.
    /// </summary>
    public ObjectPool Pool { get; set; }

    public void InitPool(UnityEngine.Transform allPoolParent = null)
    {
        // Unity's object bool check: once a pool exists, repeat calls return here, so pre-pooling
        // and the scene-unload hook happen only once.
        if (poolInstanceForPrefab)
        {
            return;
        }

        poolInstanceForPrefab = ObjectPool.GetPool(this, allPoolParent);

        if (prepoolTotal > 0)
        {
            if (frameBetweenSpawn > 0)
            {
                StaticCoroutine.DoCoroutine(COInitPool());
            }
            else
            {
                //Instantiate the prefabs
                List<PooledPrefabMonobehavior> createdPrefab = new List<PooledPrefabMonobehavior>();
                // All instances are taken and held before any is returned, so each GetObject call
                // runs while the earlier ones are still out.
                for (int i = 0; i < prepoolTotal; i++)
                {
                    createdPrefab.Add(poolInstanceForPrefab.GetObject());
                }

                //And send them back to the pool
                for (int i = 0; i < prepoolTotal; i++)
                {
                    createdPrefab[i].ReturnToPool();
                }
            }
        }
        
        
        //It solves the missing object in some games after reload a scene
        SceneManager.sceneUnloaded += SceneManagerOnsceneUnloaded;
        
    }

    private void SceneManagerOnsceneUnloaded(Scene arg0)
    {

        // Objects destroyed with the scene compare equal to null under Unity's overload, so both
        // lists are rebuilt without them.
        poolInstanceForPrefab.allObjects = poolInstanceForPrefab.allObjects.Where(p => p!=null).ToList();
        poolInstanceForPrefab.availableObjects = poolInstanceForPrefab.availableObjects.Where(p => p!=null).ToList();

    }

    public IEnumerator COInitPool()
    {

        List<PooledPrefabMonobehavior> createdPrefab = new List<PooledPrefabMonobehavior>();


        for (int i = 0; i < prepoolTotal; i++)
        {
            createdPrefab.Add(poolInstanceForPrefab.GetObject());
            
            // Example: with numOfInstanceWithNoWait 2 and frameBetweenSpawn 3, instances 0 to 2
            // spawn back to back, and each later one is followed by three yielded frames.
            if (i > numOfInstanceWithNoWait)
            {
                for (int j = 0; j < frameBetweenSpawn; j++)
                {
                    yield return null;
                }  
            }
            
        }


        // Everything goes back only after the last spawn, as in the path that spawns in one call.
        for (int i = 0; i < prepoolTotal; i++)
        {
            createdPrefab[i].ReturnToPool();
        }
       
        
        yield return null;
    }

    public T GetPooledInstance<T>() where T : PooledPrefabMonobehavior
    {
        // The cast through object lets the generic compile; a T that doesn't match the pooled type
        // throws InvalidCastException.
        return (T) (object) poolInstanceForPrefab.GetObject();
    }

    public T GetPooledInstance<T>(UnityEngine.Transform parent, bool worldPositionStay = false) where T : PooledPrefabMonobehavior
    {
        return (T) (object) poolInstanceForPrefab.GetObject(parent, worldPositionStay);
    }

    public T GetPooledInstance<T>(UnityEngine.Vector3 pos) where T : PooledPrefabMonobehavior
    {
        return (T) (object) poolInstanceForPrefab.GetObject(pos);
    }

    public T GetPooledInstance<T>(UnityEngine.Quaternion rotation) where T : PooledPrefabMonobehavior
    {
        return (T) (object) poolInstanceForPrefab.GetObject(rotation);
    }

    public T GetPooledInstance<T>(UnityEngine.Vector3 pos, UnityEngine.Quaternion rotation) where T : PooledPrefabMonobehavior
    {
        return (T) (object) poolInstanceForPrefab.GetObject(pos, rotation);
    }

    public List<PooledPrefabMonobehavior> GetAllObjects()
    {
        // Returns a copy, so callers can change it without altering the pool's list.
        return new List<PooledPrefabMonobehavior>(poolInstanceForPrefab.allObjects);
    }


    public void DespawnAll()
    {
        
        
        
        poolInstanceForPrefab.allObjects = poolInstanceForPrefab.allObjects.Where(p => p!=null).ToList();
        poolInstanceForPrefab.availableObjects = poolInstanceForPrefab.availableObjects.Where(p => p!=null).ToList();

        // The count is refreshed after pruning so the loop index stays within the shortened list.
        poolInstanceForPrefab.allObjectCount = poolInstanceForPrefab.allObjects.Count;
        
        for (int i = 0; i < poolInstanceForPrefab.allObjectCount; i++)
        {
            // Only objects active in the hierarchy are returned; inactive ones are skipped.
            if (poolInstanceForPrefab.allObjects[i].gameObject != null && poolInstanceForPrefab.allObjects[i].gameObject.activeInHierarchy)
            {
                poolInstanceForPrefab.allObjects[i].ReturnToPool();
            }
        }
    }

    public void ReturnToPool()
    {
        if (Pool)
        {
            Pool.AddObject(this);
        }
        else {
            Destroy(gameObject);
        }
    }

    public virtual void OnSpawned()
    {
    }


    public virtual void OnDespawned()
    {
    }
}
