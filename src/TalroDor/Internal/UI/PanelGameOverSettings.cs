/*
 * ScriptableObject singleton holding game-over panel tunables: tilt angle, border, main and text
 * colors, and a delay. INIT registers this asset as the shared instance.
 */
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    [CreateAssetMenu(fileName = "PanelGameOverSettings", menuName = "AA/PanelGameOverSettings")]
    public class PanelGameOverSettings : SOSingleton<PanelGameOverSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        public float anglePanelGameOVer = 9.1f;

        public Color panelGameOverBorderColor = Color.white;

        public Color panelGameOverMainColor = Color.blue;

        public Color panelGameOverTextColor = Color.white;

        public float delay;
    }
}
