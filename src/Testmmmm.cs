/*
 * Logs the local rotation once at start: the X Euler angle, then the raw quaternion X component.
 */
using UnityEngine;

public class Testmmmm : MonoBehaviour
{
    void Start()
    {
       
        Debug.Log(transform.localRotation.eulerAngles.x);
        Debug.Log(transform.localRotation.x);


    }

    void Update()
    {

    }
}
