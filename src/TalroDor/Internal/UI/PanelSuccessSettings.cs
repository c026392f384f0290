using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Look of the success panel and the delay before it shows.
    /// </summary>
    [CreateAssetMenu(fileName = "PanelSuccessSettings", menuName = "AA/PanelSuccessSettings")]
    public class PanelSuccessSettings : SOSingleton<PanelSuccessSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        /// <summary>
        /// Tilt of the success panel, in degrees.
        /// </summary>
        public float anglePanelSuccess = 9.1f;

        public Color panelSuccessBorderColor = Color.white;

        public Color panelSuccessMainColor = Color.green;

        public Color panelSuccessTextColor = Color.white;

        public Color panelSuccessRaduialRayonColor = Color.white;

        public float delay;
    }
}
