/*
 * Routes analytics-observable objects to the observers that watch their type. Objects that attach
 * before FillObservers runs are queued and bound once the observer list arrives. After that, each
 * attach or detach is matched against every observer and bound or unbound at once.
 */
using System.Collections.Generic;

namespace TalraTia.Tool.CalroRexHelper
{
    public static class AnalyticsFacade
    {
        public static List<AnalyticsObserver> observers = new List<AnalyticsObserver>();
        
        /// <summary>
        /// Turns true on the first FillObservers call and never returns to false, so the observer
        /// list is set only once.
        /// </summary>
        private static bool IsInitialized = false;
        /// <summary>
        /// Holds objects that attached before initialization until FillObservers binds them.
        /// </summary>
        private static List<IAnalyticsObservable> earlyBindings = new List<IAnalyticsObservable>();

        public static void FillObservers(List<AnalyticsObserver> observerList)
        {
            // Any later call is ignored, including one with a different list.
            if (!IsInitialized)
            {
                observers = observerList;
                IsInitialized = true;
                
                for (int i = 0; i < earlyBindings.Count; i++)
                {
                    AttachObservable(earlyBindings[i]);
                }

                // The queue is cleared after the loop, because AttachObservable now binds directly
                // and will not add to it again.
                earlyBindings.Clear();
            }
        }

        public static void AttachObservable(IAnalyticsObservable observable)
        {
            if (!IsInitialized)
            {
                // Before initialization, the object is only queued, and no observer sees it yet.
                earlyBindings.Add(observable);
                return;
            }
            
            for (int i = 0; i < observers.Count; i++)
            {
                if (observers[i].IsCandidate(observable))
                {
                    observers[i].Bind(observable);
                }
            }
        }

        /// <summary>
        /// Before initialization the object leaves the queue, so it is not bound later.
        /// </summary>
        public static void DetachObservable(IAnalyticsObservable observable)
        {
            earlyBindings.Remove(observable);
            // Before initialization the observer list is empty, so only the queue removal above
            // has any effect.
            for (int i = 0; i < observers.Count; i++)
            {
                if (observers[i].IsCandidate(observable))
                {
                    observers[i].Unbind(observable);
                }
            }
        }
    }
}
