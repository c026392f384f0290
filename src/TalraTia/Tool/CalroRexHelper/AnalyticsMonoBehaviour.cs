/*
 * Lets a plain MonoBehaviour take part in analytics: it attaches to AnalyticsFacade while enabled
 * and detaches when disabled.
 */
using UnityEngine;

namespace TalraTia.Tool.CalroRexHelper
{
    public class AnalyticsMonoBehaviour : MonoBehaviour, IAnalyticsObservable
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
