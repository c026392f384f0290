/*
 * Spins the object each frame, by default 40 degrees per second about Y.
 */
using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3 (0,40,0);

    void Update ()
    {
        transform.Rotate(speed*Time.deltaTime);
    }
}
