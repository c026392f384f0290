namespace TalroDor.Internal.UI
{
    /// <summary>
    /// States of the fever gauge.
    /// </summary>
    public enum FEVER_STATE
    {
        IDLE,
        INCREMENT,
        PAUSE,
        DECREMENT,
        IN_FEVER
    }
}
