/*
 * Listener that relays each string raised by its event to its response.
 */
namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerString : AAGameEventListener<string, AAGameEventString, UnityEventString>
    {
    }
}
