using UnityEngine;

namespace Raltato
{
    /// <summary>
    /// Bodies held still above the course until the trap is set off, then dropped to physics.
    /// </summary>
    public class FallingObjectsTrap : MonoBehaviour
    {
        public Rigidbody[] fallingObjects;

        private bool _activated = false;

        private void Awake()
        {
            foreach (Rigidbody body in fallingObjects)
            {
                if (body) body.isKinematic = true;
            }
        }

        /// <summary>
        /// Drops every body once; later calls, from this or another activator, do nothing.
        /// </summary>
        public void Activate()
        {
            if (_activated) return;
            _activated = true;

            foreach (Rigidbody body in fallingObjects)
            {
                // Skips bodies destroyed since the level was built.
                if (body)
                {
                    body.isKinematic = false;
                    body.useGravity = true;
                }
            }
        }
    }
}
