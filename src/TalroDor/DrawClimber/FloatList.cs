using System;
using System.Collections.Generic;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One row of a 2D float list asset.
    /// </summary>
    [Serializable]
    public class FloatList
    {
        public List<float> list;
    }
}
