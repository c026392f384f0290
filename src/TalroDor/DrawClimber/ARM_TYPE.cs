namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Kind of a stored arm shape: a plain stride, a climbing hook, a low crawl for tunnels, or a
    /// long fast stride that replaces the crawl where the racer may go fast.
    /// </summary>
    public enum ARM_TYPE
    {
        NORMAL,
        CLIMB,
        CRAWL,
        FAST
    }
}
