/*
 * Spins the object each frame around rotateAxis at speed degrees per second of scaled game time.
 */
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class RotateObject : MonoBehaviour
    {
        public float speed = 25f;
        public Vector3 rotateAxis = new Vector3(-1f, 1f, 1f);
        public void Update()
        {
            transform.Rotate(rotateAxis, speed * Time.deltaTime);
        }
    }
}
