namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The end-of-level sequence: none (the racers stop at the finish line), the chest, the jump
    /// ramp or the podium. With the last three a winner keeps running after the line.
    /// </summary>
    public enum EndGameType
    {
        None,
        Chest,
        Jump,
        Podium
    }
}
