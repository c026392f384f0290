using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool of one pooled prefab: hands out an idle instance, or a new one when none is idle, and
/// takes instances back.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public PooledPrefabMonobehavior prefab;
    public List<PooledPrefabMonobehavior> allObjects = new List<PooledPrefabMonobehavior>();
    public List<PooledPrefabMonobehavior> availableObjects = new List<PooledPrefabMonobehavior>();
    public int allObjectCount;

    /// <summary>
    /// A new pool for the prefab, under parent; the prefab keeps it in poolInstanceForPrefab.
    /// </summary>
    public static ObjectPool GetPool(PooledPrefabMonobehavior prefab, Transform parent)
    {
        var pool = new GameObject(prefab.name + " Pool").AddComponent<ObjectPool>();
        pool.prefab = prefab;
        pool.transform.SetParent(parent, false);
        return pool;
    }

    /// <summary>
    /// An idle instance, taken out of the pool but not yet active.
    /// </summary>
    PooledPrefabMonobehavior Take()
    {
        PooledPrefabMonobehavior instance;
        if (availableObjects.Count > 0)
        {
            instance = availableObjects[availableObjects.Count - 1];
            availableObjects.RemoveAt(availableObjects.Count - 1);
        }
        else
        {
            instance = Instantiate(prefab, transform);
            instance.gameObject.SetActive(false);
            allObjects.Add(instance);
            allObjectCount = allObjects.Count;
        }
        instance.Pool = this;
        return instance;
    }

    static PooledPrefabMonobehavior Spawn(PooledPrefabMonobehavior instance)
    {
        instance.gameObject.SetActive(true);
        instance.OnSpawned();
        return instance;
    }

    public PooledPrefabMonobehavior GetObject()
    {
        return Spawn(Take());
    }

    public PooledPrefabMonobehavior GetObject(Transform parent, bool worldPositionStays)
    {
        var instance = Take();
        instance.transform.SetParent(parent, worldPositionStays);
        return Spawn(instance);
    }

    public PooledPrefabMonobehavior GetObject(Vector3 position)
    {
        var instance = Take();
        instance.transform.position = position;
        return Spawn(instance);
    }

    public PooledPrefabMonobehavior GetObject(Quaternion rotation)
    {
        var instance = Take();
        instance.transform.rotation = rotation;
        return Spawn(instance);
    }

    public PooledPrefabMonobehavior GetObject(Vector3 position, Quaternion rotation)
    {
        var instance = Take();
        instance.transform.position = position;
        instance.transform.rotation = rotation;
        return Spawn(instance);
    }

    /// <summary>
    /// Takes an instance back: it goes inactive under the pool and waits to be handed out again.
    /// </summary>
    public void AddObject(PooledPrefabMonobehavior instance)
    {
        instance.gameObject.SetActive(false);
        instance.transform.SetParent(transform, false);
        if (!availableObjects.Contains(instance))
        {
            availableObjects.Add(instance);
        }
        instance.OnDespawned();
    }
}
