/*
 * Helpers for RectTransform access and linear range remapping.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }
    
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        // Example: 5 mapped from 0..10 onto 100..200 gives 150. When from1 equals to1, this
        // divides by zero.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
