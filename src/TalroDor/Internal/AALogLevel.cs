namespace TalroDor.Internal
{
    /// <summary>
    /// Log level handed to AALog.SetLogLevel.
    /// </summary>
    public enum AALogLevel
    {
    }
}
