using UnityEngine;

namespace TalroDor.Internal.Settings.Editor
{
    /// <summary>
    /// Editor-side settings asset that checks analytics events; nothing at run time.
    /// </summary>
    [CreateAssetMenu(fileName = "AnalyticsEventValidator", menuName = "AA/AnalyticsEventValidator")]
    public class AnalyticsEventValidator : SOSingleton<AnalyticsEventValidator>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
