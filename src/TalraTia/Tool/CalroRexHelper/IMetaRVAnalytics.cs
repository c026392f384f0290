/*
 * Contract for an observable rewarded-video source whose completion event passes itself and a
 * boolean.
 */
namespace TalraTia.Tool.CalroRexHelper
{
    public delegate void RVEvent(IMetaRVAnalytics _metaRV, bool _value);

    public interface IMetaRVAnalytics : IAnalyticsObservable
    {
        RewardedVideoType RVType { get; set; }
        event RVEvent onRVCompleted;
    }
}
