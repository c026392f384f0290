/*
 * A View that attaches itself to AnalyticsFacade while enabled and detaches when disabled, so
 * analytics observers can bind to its events.
 */
using UnityEngine;
using TalraTia.Tech;

namespace TalraTia.Tool.CalroRexHelper
{
    public abstract class AnalyticsView<S> : View<S>, IAnalyticsObservable where S : MonoBehaviour
    {
        protected void OnEnable()
        {
            AnalyticsFacade.AttachObservable(this);
        }

        protected void OnDisable()
        {
            AnalyticsFacade.DetachObservable(this);
        }
    }
}
