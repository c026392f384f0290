namespace TalroDor.SymmetryDrawing
{
    /// <summary>
    /// How a BezierNode's two handles relate: each moves on its own, they stay in line, or they
    /// mirror each other.
    /// </summary>
    public enum NodeType
    {
        Free,
        Aligned,
        Mirrored
    }
}
