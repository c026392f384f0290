using UnityEngine;

/// <summary>
/// Very DANGEROUS, you so use it with caution. If you are in doubt it is very likely that you shouldn't use it.
/// </summary>
public class DontDestroyMeOnLoad : MonoBehaviour
{
    /// <summary>
    /// Nothing checks for copies, so loading this scene again adds another surviving object.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
