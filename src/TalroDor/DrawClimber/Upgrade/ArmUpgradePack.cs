using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber.Upgrade
{
    /// <summary>
    /// The arm skins of the arm upgrade, one for each level of it.
    /// </summary>
    [CreateAssetMenu(fileName = "ArmUpgradePack", menuName = "DRAW_CLIMBER/Create Arm upgrade pack")]
    public class ArmUpgradePack : SOSingleton<ArmUpgradePack>
    {
        [SerializeField] private List<ElementSkinUpgrade> elements = new List<ElementSkinUpgrade>();
        /// <summary>
        /// The upgrade's saved level; without it the first skin is used.
        /// </summary>
        [SerializeField] private GlobalPlayerPrefsInt upgradeLevel;

        public override void INIT()
        {
            _instance = this;
        }

        /// <summary>
        /// The skin of the current level; levels past the list keep the last skin.
        /// </summary>
        public ElementSkinUpgrade GetCurrent()
        {
            int level = upgradeLevel != null ? upgradeLevel.value : 0;
            return elements[Mathf.Clamp(level, 0, elements.Count - 1)];
        }
    }
}
