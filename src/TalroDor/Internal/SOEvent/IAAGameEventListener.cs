namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// What an event asset keeps in its listener list.
    /// </summary>
    public interface IAAGameEventListener
    {
    }

    /// <summary>
    /// Listener of an event carrying one value.
    /// </summary>
    public interface IAAGameEventListener<T0> : IAAGameEventListener
    {
        void OnEventRaised(T0 arg0);
    }

    /// <summary>
    /// Listener of an event carrying two values.
    /// </summary>
    public interface IAAGameEventListener<T0, T1> : IAAGameEventListener
    {
        void OnEventRaised(T0 arg0, T1 arg1);
    }

    /// <summary>
    /// Listener of an event carrying three values.
    /// </summary>
    public interface IAAGameEventListener<T0, T1, T2> : IAAGameEventListener
    {
        void OnEventRaised(T0 arg0, T1 arg1, T2 arg2);
    }
}
