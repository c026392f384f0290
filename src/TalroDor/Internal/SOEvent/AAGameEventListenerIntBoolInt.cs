/*
 * Listener that relays an int, a bool and an int from its event to its response.
 */
namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerIntBoolInt : AAGameEventListener<int, bool, int, AAGameEventIntBoolInt, UnityEventIntBoolInt>
    {
    }
}
