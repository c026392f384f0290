namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Which tutorial hint DrawingManager shows: the plain drawing hint, or the hint for a tunnel
    /// or for a blocked way ahead.
    /// </summary>
    public enum TUTO_TYPE
    {
        NORMAL,
        TUNNEL,
        BLOCKED
    }
}
