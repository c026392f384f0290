/*
 * Calls Activate on a FallingObjectsTrap once, on the first collision from any layer in
 * triggerLayer. When no trap is assigned, one is taken from this object or a parent.
 */
using UnityEngine;

namespace Raltato
{
    public class FallingObjectsActivator : MonoBehaviour
    {
        public FallingObjectsTrap trap = null;
        public LayerMask triggerLayer;

        private bool _activated = false;

        private void Awake()
        {
            if (trap == null) trap = GetComponentInParent<FallingObjectsTrap>();
        }

        private void OnCollisionEnter(Collision other)
        {
            // Layer 9 is bit 512 of the mask.
            if (!_activated && 
                (triggerLayer & (1 << other.collider.gameObject.layer)) != 0)
            {
                _activated = true;
                trap.Activate();
            }
        }
    }
}
