using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    /// <summary>
    /// Settings asset of the rewarded-video claim button.
    /// </summary>
    [CreateAssetMenu(fileName = "ButtonRvClaimSettings", menuName = "AA/ButtonRvClaimSettings")]
    public class ButtonRvClaimSettings : SOSingleton<ButtonRvClaimSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
