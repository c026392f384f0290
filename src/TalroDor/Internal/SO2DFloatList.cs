/*
 * Asset type, created from the Assets menu, that stores a list of FloatList entries.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal {
    [CreateAssetMenu (fileName = "new 2D float list", menuName = "AA/Global Variables/Create 2D float list")]
    public class SO2DFloatList : ScriptableObject {
        public List<FloatList> floatList2D;
    }
}
