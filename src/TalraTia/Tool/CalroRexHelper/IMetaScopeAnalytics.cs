namespace TalraTia.Tool.CalroRexHelper
{
    public interface IMetaScopeAnalytics : IAnalyticsObservable
    {
        bool VisibilityState { get; }

        /// <summary>
        /// The only settable member here; records where the screen was opened from.
        /// </summary>
        string OpenningSource { get; set; }

        string ModuleName { get; }
        event MetaViewShowEvent showStateChanged;
    }
}
