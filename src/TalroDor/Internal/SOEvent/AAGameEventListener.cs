using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Calls its response each time the event is raised, while it is enabled.
    /// </summary>
    public class AAGameEventListener : MonoBehaviour, IAAGameEventListener
    {
        public AAGameEvent Event;
        public UnityEvent Response;

        protected virtual void OnEnable()
        {
            Event.RegisterListener(this);
        }

        protected virtual void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        public virtual void OnEventRaised()
        {
            Response.Invoke();
        }
    }

    /// <summary>
    /// Calls its response with the event's value each time the event is raised, while it is
    /// enabled; each signature has its own subclass, as Unity needs for a component.
    /// </summary>
    public class AAGameEventListener<T0, TEvent, TResponse> : MonoBehaviour, IAAGameEventListener<T0>
        where TEvent : AAGameEvent<T0> where TResponse : UnityEvent<T0>
    {
        public TEvent Event;
        public TResponse Response;

        protected virtual void OnEnable()
        {
            Event.RegisterListener(this);
        }

        protected virtual void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        public virtual void OnEventRaised(T0 arg0)
        {
            Response.Invoke(arg0);
        }
    }

    /// <summary>
    /// Listener of an event carrying two values.
    /// </summary>
    public class AAGameEventListener<T0, T1, TEvent, TResponse> : MonoBehaviour, IAAGameEventListener<T0, T1>
        where TEvent : AAGameEvent<T0, T1> where TResponse : UnityEvent<T0, T1>
    {
        public TEvent Event;
        public TResponse Response;

        protected virtual void OnEnable()
        {
            Event.RegisterListener(this);
        }

        protected virtual void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        public virtual void OnEventRaised(T0 arg0, T1 arg1)
        {
            Response.Invoke(arg0, arg1);
        }
    }

    /// <summary>
    /// Listener of an event carrying three values.
    /// </summary>
    public class AAGameEventListener<T0, T1, T2, TEvent, TResponse> : MonoBehaviour, IAAGameEventListener<T0, T1, T2>
        where TEvent : AAGameEvent<T0, T1, T2> where TResponse : UnityEvent<T0, T1, T2>
    {
        public TEvent Event;
        public TResponse Response;

        protected virtual void OnEnable()
        {
            Event.RegisterListener(this);
        }

        protected virtual void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        public virtual void OnEventRaised(T0 arg0, T1 arg1, T2 arg2)
        {
            Response.Invoke(arg0, arg1, arg2);
        }
    }
}
