/*
 * Holds the arm upgrade pack and the spline skin pack as serialized fields of an IColorManager.
 */
using TalroDor.DrawClimber.Upgrade;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class ColorManager : TalroDor.Internal.Settings.IColorManager 
    {
        [SerializeField] public ArmUpgradePack armUpgrades;
        [SerializeField] public SplineSkinPack splineSkins;
    }
}
