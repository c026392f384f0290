using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber.Upgrade
{
    /// <summary>
    /// The skins of the drawn line, registered by SO and held by the colour manager.
    /// </summary>
    [CreateAssetMenu(fileName = "SplineSkinPack", menuName = "DRAW_CLIMBER/Create Spline skin pack")]
    public class SplineSkinPack : SOSingleton<SplineSkinPack>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
