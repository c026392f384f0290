using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Settings asset of the stars panel.
    /// </summary>
    [CreateAssetMenu(fileName = "StarPanelSettings", menuName = "AA/StarPanelSettings")]
    public class StarPanelSettings : SOSingleton<StarPanelSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
