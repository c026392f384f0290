/*
 * Empty PropertyAttribute subclass; fields marked with it gain no extra data.
 */
using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    public class DraggablePoint : PropertyAttribute
    {
    }
}
