namespace TalraTia.Tool.CalroRexHelper
{
    public interface IMetaRVAnalytics : IAnalyticsObservable
    {
        /// <summary>
        /// Settable from outside, so the view's rewarded-video type can be assigned after
        /// construction.
        /// </summary>
        RewardedVideoType RVType { get; set; }
        event RVEvent onRVCompleted;
    }
}
