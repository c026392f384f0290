using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Settings asset of the plain progress bar.
    /// </summary>
    [CreateAssetMenu(fileName = "ProgressBarSettings", menuName = "AA/ProgressBarSettings")]
    public class ProgressBarSettings : SOSingleton<ProgressBarSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
