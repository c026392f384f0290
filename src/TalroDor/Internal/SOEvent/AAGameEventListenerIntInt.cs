/*
 * Listener that relays the two ints raised by its event to its response.
 */
namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerIntInt : AAGameEventListener<int, int, AAGameEventIntInt, UnityEventIntInt>
    {
    }
}
