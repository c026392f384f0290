/*
 * Reports each completed rewarded video from an IMetaRVAnalytics object as a meta_rv_watched
 * event. The event carries the RV type and the module open id that the scope observer stored last.
 */
using System;
using TalraTia.Tech;

namespace TalraTia.Tool.CalroRexHelper
{
    public class MetaRVAnalyticsObserver : AnalyticsObserver
    {
        public override Type TypeWatched => typeof(IMetaRVAnalytics);
        public override string EventType => "meta";

        public override void Bind(IAnalyticsObservable observable)
        {
            if (observable is IMetaRVAnalytics metaRVAnalytics)
            {
                // The handler receives the sender, so a single observer instance can serve every
                // bound RV object.
                metaRVAnalytics.onRVCompleted += OnRVCompleted;
            }
        }

        public override void Unbind(IAnalyticsObservable observable)
        {
            if (observable is IMetaRVAnalytics metaRVAnalytics)
            {
                metaRVAnalytics.onRVCompleted -= OnRVCompleted;
            }
        }

        /// <summary>
        /// The event is sent with the module open id and the RV type as text, read through the
        /// sender passed in.
        /// </summary>
        void OnRVCompleted(IMetaRVAnalytics metaRV, bool _value)
        {
            var moduleOpenId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, moduleOpenId);
            eventCustomData.Add(MetaAnalyticsHelper.RvType, metaRV.RVType.ToString());

            TrackEvent(MetaAnalyticsHelper.MetaRVWatched);
        }
    }
}
