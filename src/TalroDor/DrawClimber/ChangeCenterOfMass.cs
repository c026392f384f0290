/*
 * Sets the rigidbody's center of mass in Awake to a marker's local position, when both are
 * assigned.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class ChangeCenterOfMass : MonoBehaviour
    {
        public Transform newCenterOfMass;
        public Rigidbody rigidbody;

        void Awake()
        {
            if (newCenterOfMass && rigidbody)
            {
                rigidbody.centerOfMass = newCenterOfMass.localPosition;
            }
        }
    }
}
