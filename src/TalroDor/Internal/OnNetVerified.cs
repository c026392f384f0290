/*
 * A UnityEvent subclass whose listeners receive a single bool argument.
 */
using UnityEngine.Events;

namespace TalroDor.Internal
{
    public class OnNetVerified : UnityEvent<bool>
    {
    }
}
