/*
 * Gives static, lazily loaded access to the settings asset that switches analytics and remote
 * config on or off.
 */
using UnityEngine;

namespace TalraTia.Tool.CalroRexHelper
{
    public static class CalroRexSettings
    {
        public const string dataPath = "CalroRexSettings";

        private static CalroRexSettingsData data;

        public static CalroRexSettingsData Data
        {
            get
            {
                // Resources.Load returns null when no asset exists at that path, so a missing
                // asset is looked up again on the next access.
                if (data == null)
                {
                    data = Resources.Load<CalroRexSettingsData>(dataPath);
                }

                return data;
            }
        }
    }

    [CreateAssetMenu(fileName = "CalroRexSettings", menuName = "TalraTia/CalroRex/Settings")]
    public class CalroRexSettingsData : ScriptableObject
    {
        /// <summary>
        /// Checked by the bootstrapper at Awake and again on every TrackEvent.
        /// </summary>
        public bool IsAnalyticsEnable;
        public bool IsRemoteConfigsEnable;
    }
}
