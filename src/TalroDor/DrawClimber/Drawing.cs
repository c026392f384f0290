using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One stored drawing of a PlayerDrawings asset: the points of the line, in drawing order, as
    /// the drawing rig's pointList holds them (on the drawing plane, in the world).
    /// </summary>
    [Serializable]
    public class Drawing
    {
        public List<Vector3> points;
    }
}
