// Stand-in for UnityEngine.Rigidbody and the joints (the Unity engine is not available here):
// not simulated, state only. Forces change the velocity as the force mode says (a Force over one
// fixed step); the body's position is its transform's.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-7f); }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        /// <summary>At rest: the mass-normalised kinetic energy is under the engine's default sleep threshold.</summary>
        public bool IsSleeping()
        {
            return 0.5f * (velocity.sqrMagnitude + angularVelocity.sqrMagnitude) < 0.005f;
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>A kinematic body ignores forces; otherwise the velocity changes at once by what one fixed step of the force gives.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        /// <summary>As AddForce, for the angular velocity, the inertia taken as the mass.</summary>
        public void AddTorque(float x, float y, float z)
        {
            if (!isKinematic) angularVelocity += Change(new Vector3(x, y, z), ForceMode.Force);
        }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return amount * (Time.fixedDeltaTime / m_Mass);
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse: return amount * (1f / m_Mass);
                default: return amount;
            }
        }
    }

    [Serializable]
    public struct JointMotor
    {
        public float targetVelocity;
        public float force;
        public bool freeSpin;
    }

    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public float massScale = 1f;
        public float connectedMassScale = 1f;
    }

    public class HingeJoint : Joint
    {
        public JointMotor motor;
        public bool useMotor;
    }

    public class SpringJoint : Joint
    {
        public float spring = 10f;
        public float damper = 0.2f;
    }
}
