/*
 * Contract for an observable view that exposes its visibility, module name and a settable opening
 * source, plus a show-state event that passes the view itself.
 */
namespace TalraTia.Tool.CalroRexHelper
{
    public delegate void MetaViewShowEvent(IMetaScopeAnalytics _metaView);

    public interface IMetaScopeAnalytics : IAnalyticsObservable
    {
        bool VisibilityState { get; }

        string OpeningSource { get; set; }

        string ModuleName { get; }
        event MetaViewShowEvent showStateChanged;
    }
}
