/*
 * Asset type, created from the Assets menu, that stores a list of Vector3List entries.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal {
    [CreateAssetMenu (fileName = "new 2D vector3 list", menuName = "AA/Global Variables/Create 2D vector3 list")]
    public class SO2DVector3List : ScriptableObject {
        public List<Vector3List> vector3List2D;
    }
}
