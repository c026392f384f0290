/*
 * Base for pooled pick-ups: each trigger or collision entry calls the overridable OnPicked,
 * whatever touched it.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class Pickable : PooledPrefabMonobehavior
    {
        public virtual void OnPicked()
        {

        }

        public virtual void OnTriggerEnter(Collider other)
        {
            OnPicked();
        }
        
        public virtual void OnCollisionEnter(Collision other)
        {
            OnPicked();
        }
    }
}
