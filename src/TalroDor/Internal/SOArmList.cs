/*
 * Asset type, created from the DRAW_CLIMBER menu, holding a list of ArmShapeList entries.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal {
    [CreateAssetMenu (fileName = "new Arm list", menuName = "DRAW_CLIMBER/Create Arm list")]
    public class SOArmList : ScriptableObject {
        public List<ArmShapeList> armShapeList;
    }
}
