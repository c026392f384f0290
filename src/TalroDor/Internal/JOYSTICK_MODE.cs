namespace TalroDor.Internal
{
    /// <summary>
    /// How the joystick reads the finger: dragging a stick, or swipes.
    /// </summary>
    public enum JOYSTICK_MODE
    {
        DRAG,
        SWIPE
    }
}
