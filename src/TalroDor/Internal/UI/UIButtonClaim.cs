using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Claim button of a reward panel; the panel shows, hides and disables it through canvasGroup.
    /// </summary>
    public class UIButtonClaim : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
    }
}
