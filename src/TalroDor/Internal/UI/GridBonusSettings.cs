using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Whether the row of steps to the bonus level shows, and its colours.
    /// </summary>
    [CreateAssetMenu(fileName = "GridBonusSettings", menuName = "AA/GridBonusSettings")]
    public class GridBonusSettings : SOSingleton<GridBonusSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        public bool showGridBonus = true;
        public Color colorOutlines = Color.white;
        public Color colorInner = Color.blue;
        public Color colorLastIcon = Color.yellow;
    }
}
