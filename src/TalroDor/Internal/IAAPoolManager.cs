/*
 * Base pool manager that survives scene loads and resets its transform to the origin, with no
 * rotation and unit scale, on Awake. DespawnAll and Despawn are empty virtual hooks that
 * subclasses override.
 */
namespace TalroDor.Internal
{
    using UnityEngine;

    public class IAAPoolManager : MonoBehaviour
    {
        public virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
            transform.position = Vector3.zero;
            transform.eulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }
        public virtual void DespawnAll() { }
        public virtual void Despawn(Transform t) { }
    }
}
