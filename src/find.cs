/*
 * Context-menu action that sets the Standard shader on each Renderer under this object.
 */
using UnityEngine;

public class find : MonoBehaviour
{
    [ContextMenu("Find Component")]
    public void InitPortion()
    {
        // The result includes this transform itself, but skips inactive children.
        var all = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < all.Length; i++)
        {
            var child = all[i];
            var renderer = child.GetComponent<Renderer>();
            if (renderer != null)
            {
                // Only the first material slot changes, and through a per-renderer instance rather
                // than the shared asset.
                renderer.material.shader = Shader.Find("Standard");
            }
        }
    }
}
