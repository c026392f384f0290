/*
 * On enable, stops and clears all child particle systems, then plays them again one frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;
    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
        {
            system.Stop(true);
            system.Clear(true);
        }
        // The coroutine is started by name, and disabling the object before the next frame stops
        // it.
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null; // Wait a frame
        foreach (var system in systems)
        {
            system.Play(true);
        }
    }

}
