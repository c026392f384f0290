using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One row of a 2D Vector3 list asset.
    /// </summary>
    [Serializable]
    public class Vector3List
    {
        public List<Vector3> list;
    }
}
