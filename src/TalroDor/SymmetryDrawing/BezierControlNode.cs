using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    /// <summary>
    /// A handle of a BezierNode: a child object whose position bends the curve on that side of the
    /// node. The node draws the line to its handle in the handle's colour.
    /// </summary>
    public class BezierControlNode : MonoBehaviour
    {
        public Color color = Color.green;
    }
}
