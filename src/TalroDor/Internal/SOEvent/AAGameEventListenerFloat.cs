/*
 * Listener that passes each float raised by its event asset to a UnityEvent the Inspector can
 * edit.
 */
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventFloat : UnityEvent<float> { }

    public class AAGameEventListenerFloat : AAGameEventListener<float, AAGameEventFloat, UnityEventFloat>
    {
    }
}
