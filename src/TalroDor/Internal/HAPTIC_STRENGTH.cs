namespace TalroDor.Internal
{
    /// <summary>
    /// Haptic played when a prop breaks; NONE plays nothing.
    /// </summary>
    public enum HAPTIC_STRENGTH
    {
        NONE,
        SELECTION,
        LIGHT,
        MEDIUM,
        HEAVY
    }
}
