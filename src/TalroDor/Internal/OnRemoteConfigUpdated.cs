/*
 * A UnityEvent subclass whose listeners are invoked with no arguments.
 */
using UnityEngine.Events;

namespace TalroDor.Internal
{
    public class OnRemoteConfigUpdated: UnityEvent
    {
        
    }
}
