/*
 * A UnityEvent passing one bool, marked serializable for inspector-assigned listeners.
 */
using UnityEngine.Events;

namespace TalroDor.Internal
{
    [System.Serializable]
    public class OnContinueScreenSuccess : UnityEvent<bool>
    {
    }
}
