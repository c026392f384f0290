using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled effect that goes back to its pool after the duration given to Init.
/// </summary>
public class TimedFXPoolObject : PooledPrefabMonobehavior
{
    public TimedFXPoolObject Init(Transform parent, Vector3 position, float duration)
    {
        transform.SetParent(parent, true);
        transform.position = position;
        StartCoroutine(ReturnAfter(duration));
        return this;
    }

    /// <summary>
    /// Stops with the object when it is returned earlier, so a reused instance is not sent back
    /// by an old timer.
    /// </summary>
    IEnumerator ReturnAfter(float duration)
    {
        yield return new WaitForSeconds(duration);
        ReturnToPool();
    }
}
