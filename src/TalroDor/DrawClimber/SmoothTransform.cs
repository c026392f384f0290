using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Keeps the camera rig at its starting offset from the target, closing positionSpeed of the
    /// gap each frame.
    /// </summary>
    public class SmoothTransform : MonoBehaviour
    {
        public Transform target;
        public float positionSpeed = 0.1f;
        private Vector3 offset;

        public void SetTarget(Transform _target)
        {
            target = _target;
            offset = transform.position - target.position;
        }

        private void LateUpdate()
        {
            if (target)
            {
                transform.position = Vector3.Lerp(transform.position, target.position + offset, positionSpeed);
            }
        }
    }
}
