using UnityEngine;

namespace TalroDor.Boing
{
    /// <summary>
    /// The panel offering to remove the ads. ButtonNoAds hides it at start and opens it; its own
    /// buttons (buy, close) do the rest.
    /// </summary>
    public class NoAdsPanel : MonoBehaviour
    {
    }
}
