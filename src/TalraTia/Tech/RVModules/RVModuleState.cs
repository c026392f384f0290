namespace TalraTia.Tech.RVModules
{
    /// <summary>
    /// Where a module is in its play: shown and waiting, playing (a reward is picked), or done.
    /// </summary>
    public enum RVModuleState
    {
        Idle,
        Playing,
        Complete
    }
}
