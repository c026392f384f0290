using CyveBexSdk.Internal.CalroRex.Analytics;
using CyveBexSdk.Internal.CalroRex.RemoteConfig;
using TalraTia.Tool.CalroRexHelper;
using UnityEngine;

namespace TalraTia.Tool.CalroRexHelper
{
    /// <summary>
    /// Initialises the analytics manager and registers the three analytics observers at Awake,
    /// only when analytics is enabled in the settings asset.
    /// </summary>
    public class AnalyticsBootStrapper : MonoBehaviour
    {
        private void Awake()
        {
            if (CalroRexSettings.Data.IsAnalyticsEnable)
            {
                // The ids are those remote config kept from the last session; the player id is the
                // one AAAnalytics saves.
                RemoteConfigManager remoteConfig = RemoteConfigManager.Instance;
                AnalyticsManager.Instance.Init(new AnalyticsConfig(), PlayerPrefs.GetString("UNIQUE_ID"), remoteConfig.SegmentationId,
                    remoteConfig.AbTestId, remoteConfig.AbTestCohortId, remoteConfig.AbTestVersionId);
                AnalyticsFacade.FillObservers(new System.Collections.Generic.List<AnalyticsObserver>
                {
                    new MetaScopeAnalyticsObserver(),
                    new MetaCollectAnalyticsObserver(),
                    new MetaRVAnalyticsObserver()
                });
            }
        }

        /// <summary>
        /// Config values: no event filter, 50 events per file, a 10 second send wait, 0 sessions, a
        /// 300 second session id renewal.
        /// </summary>
        private class AnalyticsConfig : CyveBexSdk.Internal.CalroRex.Analytics.IConfig
        {
            public string[] EnabledEvents()
            {
                return new string[]{};
            }

            public int GetMaxNumberOfEventsPerFile()
            {
                return 50;
            }

            public int GetSenderWaitIntervalSeconds()
            {
                return 10;
            }

            public int SessionCount()
            {
                return 0;
            }

            public int SessionIdRenewalIntervalInSeconds()
            {
                return 300;
            }
        }
    }
}
