/*
 * Hides the assigned renderer when the object wakes.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class DisableRendererAtStart : MonoBehaviour
{
    public Renderer myRenderer;
    
    void Awake()
    {
        myRenderer.enabled = false;
    }
}
