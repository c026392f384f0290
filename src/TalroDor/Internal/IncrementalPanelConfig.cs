using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Configuration of an incremental upgrade panel; AVAILABLE_SOON shows it as coming soon.
    /// </summary>
    [CreateAssetMenu(fileName = "IncrementalPanelConfig", menuName = "AA/IncrementalPanelConfig")]
    public class IncrementalPanelConfig : ScriptableObject
    {
        public bool AVAILABLE_SOON;
    }
}
