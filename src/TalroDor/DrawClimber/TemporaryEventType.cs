namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A temporary event: none, extra gold, or extra speed (a drawn arm's speed ratio times 1.25).
    /// </summary>
    public enum TemporaryEventType
    {
        NONE,
        GOLD_BONUS,
        SPEED_BONUS
    }
}
