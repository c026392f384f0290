/*
 * Turns the object into one link of a spring chain, reusing or adding a Rigidbody and a
 * SpringJoint tied to the given body.
 */
using UnityEngine;

public class ChainObject : MonoBehaviour
{
    public void BuildObject(Rigidbody connectedRb, float mass, float spring, float damper)
    {
        Rigidbody myRb = gameObject.GetComponent<Rigidbody>();
        if (!myRb)
            myRb = gameObject.AddComponent<Rigidbody>();

        // Only movement along Y stays free, and gravity is off, so the spring alone settles the
        // link.
        myRb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        myRb.mass = mass;
        myRb.useGravity = false;

        SpringJoint mJoint = gameObject.GetComponent<SpringJoint>();
        if (!mJoint)
            mJoint = gameObject.AddComponent<SpringJoint>();
        mJoint.connectedBody = connectedRb;
        mJoint.anchor = Vector3.zero;
        mJoint.spring = spring;
        mJoint.damper = damper;
    }
}
