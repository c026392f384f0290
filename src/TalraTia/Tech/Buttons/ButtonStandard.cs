/*
 * A concrete ButtonHandler with no added behaviour, plus a serializable UnityEvent that takes a
 * bool.
 */
using System;

namespace TalraTia.Tech.Buttons
{
    public class ButtonStandard : ButtonHandler
    {
       
    }

    [Serializable]
    public class UnityEventBool : UnityEngine.Events.UnityEvent<bool>
    {
    }
}
