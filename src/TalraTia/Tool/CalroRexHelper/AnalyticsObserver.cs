/*
 * Base class for analytics observers. A subclass names the type it watches and its event category,
 * then hooks that type's events in Bind and Unbind. Its handlers fill eventCustomData and call
 * TrackEvent, which sends the event and then clears the data.
 */
using System;
using System.Collections.Generic;
using CyveBexSdk.Internal.CalroRex.Analytics;

namespace TalraTia.Tool.CalroRexHelper
{
    public abstract class AnalyticsObserver
    {
        public abstract Type TypeWatched { get; }
        public abstract string EventType { get; }

        public abstract void Bind(IAnalyticsObservable observable);
        public abstract void Unbind(IAnalyticsObservable observable);

        public bool IsCandidate(IAnalyticsObservable observable)
        {
            // Matches interfaces and subclasses too. For example, with TypeWatched set to
            // IMetaScopeAnalytics, any class that implements that interface is a candidate.
            return TypeWatched.IsAssignableFrom(observable.GetType());
        }

        protected void TrackEvent(string eventName)
        {
            if (CalroRexSettings.Data.IsAnalyticsEnable)
            {
                // The observer's EventType is sent as the event category along with the custom
                // data.
                AnalyticsManager.Instance.TrackEvent(eventName, eventCustomData, EventType);
                eventCustomData.Clear();
            }
        }

        /// <summary>
        /// Filled one key at a time by a handler, then cleared after a send. A handler that adds a
        /// key already present would throw.
        /// </summary>
        protected Dictionary<string, object> eventCustomData = new Dictionary<string, object>();
    }
}
