namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Kind of a level item; the new-item popup records each kind once it has been shown.
    /// </summary>
    public enum ITEM_TYPE
    {
    }
}
