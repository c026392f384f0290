/*
 * Reports when a meta module opens or closes. It hooks showStateChanged on IMetaScopeAnalytics
 * objects and reads VisibilityState to choose between the two events. On open, it makes a new
 * module open id and saves it in BinaryPrefs, where the collect and RV observers read it. It also
 * counts openings per module in BinaryPrefs.
 */
using System;
using TalraTia.Tech;

namespace TalraTia.Tool.CalroRexHelper
{
    public class MetaScopeAnalyticsObserver : AnalyticsObserver
    {
        public override Type TypeWatched => typeof(IMetaScopeAnalytics);
        public override string EventType => "meta";

        public override void Bind(IAnalyticsObservable observable)
        {
            if (observable is IMetaScopeAnalytics metaScopeAnalytics)
            {
                metaScopeAnalytics.showStateChanged += OnShowStateChange;
            }
        }

        public override void Unbind(IAnalyticsObservable observable)
        {
            if (observable is IMetaScopeAnalytics metaScopeAnalytics)
            {
                metaScopeAnalytics.showStateChanged -= OnShowStateChange;
            }
        }

        /// <summary>
        /// The same event is raised for both show and hide, so VisibilityState decides the case:
        /// true sends the open event and false sends the close event.
        /// </summary>
        void OnShowStateChange(IMetaScopeAnalytics metaView)
        {
            if (metaView.VisibilityState)
                OnMetaOpen(metaView);
            else
                OnMetaClose(metaView);
        }

        void OnMetaOpen(IMetaScopeAnalytics metaView)
        {
            eventCustomData.Add(MetaAnalyticsHelper.ModuleName, metaView.ModuleName);
            // The hash of a fresh Guid gives a random int id for this opening. It replaces the
            // previous id in BinaryPrefs.
            var moduleId = Guid.NewGuid().GetHashCode();
            BinaryPrefs.SetInt(MetaAnalyticsHelper.ModuleOpenId, moduleId);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, moduleId);
            // Each module gets its own counter key. For example, "DailyReward" gives
            // "DailyReward_module_open_count", and a stored value of 2 becomes 3 on this open.
            string key = metaView.ModuleName + "_" + MetaAnalyticsHelper.ModuleOpenCount;
            var moduleCount = BinaryPrefs.GetInt(key) + 1;
            BinaryPrefs.SetInt(key, moduleCount);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenCount, moduleCount);
            eventCustomData.Add(MetaAnalyticsHelper.Source, metaView.OpeningSource);
            
            TrackEvent(MetaAnalyticsHelper.MetaRVMOpen);
        }

        void OnMetaClose(IMetaScopeAnalytics metaView)
        {
            eventCustomData.Add(MetaAnalyticsHelper.ModuleName, metaView.ModuleName);
            // Reads back the id stored by the matching open, so the open and close events share
            // one id.
            var moduleOpenId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, moduleOpenId);
            
            TrackEvent(MetaAnalyticsHelper.MetaRVMClose);
        }
    }
}
