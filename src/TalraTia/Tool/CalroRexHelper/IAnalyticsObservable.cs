namespace TalraTia.Tool.CalroRexHelper
{
    /// <summary>
    /// Marks what AnalyticsFacade binds to the observers watching its type.
    /// </summary>
    public interface IAnalyticsObservable
    {
    }
}
