using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Event asset without value. Listeners are called from the last registered to the first, so
    /// one that unregisters while handling the event does not make another one skipped.
    /// </summary>
    [CreateAssetMenu(fileName = "New Game Event", menuName = "AA/Create Event SO/Game Event")]
    public class AAGameEvent : IAAGameEvent<AAGameEventListener>
    {
        public void Raise()
        {
            for (int i = eventListeners.Count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised();
            }
        }
    }

    /// <summary>
    /// Event asset carrying one value; each signature has its own subclass, as Unity needs for an
    /// asset.
    /// </summary>
    public class AAGameEvent<T0> : IAAGameEvent<IAAGameEventListener<T0>>
    {
        public void Raise(T0 arg0)
        {
            for (int i = eventListeners.Count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(arg0);
            }
        }
    }

    /// <summary>
    /// Event asset carrying two values.
    /// </summary>
    public class AAGameEvent<T0, T1> : IAAGameEvent<IAAGameEventListener<T0, T1>>
    {
        public void Raise(T0 arg0, T1 arg1)
        {
            for (int i = eventListeners.Count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(arg0, arg1);
            }
        }
    }

    /// <summary>
    /// Event asset carrying three values.
    /// </summary>
    public class AAGameEvent<T0, T1, T2> : IAAGameEvent<IAAGameEventListener<T0, T1, T2>>
    {
        public void Raise(T0 arg0, T1 arg1, T2 arg2)
        {
            for (int i = eventListeners.Count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(arg0, arg1, arg2);
            }
        }
    }
}
