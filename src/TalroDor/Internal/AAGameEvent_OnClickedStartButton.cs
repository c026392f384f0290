/*
 * Adds no members, so this is an AAGameEvent with its own asset type.
 */
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
    public class AAGameEvent_OnClickedStartButton : AAGameEvent
    {
        
    }
}
