/*
 * A singleton MonoBehaviour that attaches to AnalyticsFacade in OnEnable and detaches in
 * OnDisable, so observers bind to it only while it is enabled.
 */
using UnityEngine;
using TalraTia.Tech;

namespace TalraTia.Tool.CalroRexHelper
{
    public abstract class AnalyticsSingletonMB<S> : SingletonMB<S>, IAnalyticsObservable where S : MonoBehaviour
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
