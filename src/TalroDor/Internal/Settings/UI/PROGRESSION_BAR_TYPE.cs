namespace TalroDor.Internal.Settings.UI
{
    /// <summary>
    /// Which progress view the in-game panel keeps.
    /// </summary>
    public enum PROGRESSION_BAR_TYPE
    {
        NOTHING,
        BAR,
        BAR_ICON,
        GRIDS
    }
}
