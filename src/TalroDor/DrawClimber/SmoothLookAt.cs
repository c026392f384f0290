using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Turns the camera toward the target, plus a point offset, speed times a second.
    /// </summary>
    public class SmoothLookAt : MonoBehaviour
    {
        public Transform target;
        public float speed = 5f;
        public Vector3 pointAxis;

        private void LateUpdate()
        {
            if (target)
            {
                Vector3 direction = target.position + pointAxis - transform.position;
                if (direction != Vector3.zero)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), speed * Time.deltaTime);
                }
            }
        }
    }
}
