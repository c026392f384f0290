namespace TalraTia.Tool.CalroRexHelper
{
    public delegate void PackEvent(int _id, string _name, string _moduleName);

    public delegate void ItemCollectEvent(int _id, int _packId, string _name, int _amount, string _moduleName);

    /// <summary>
    /// A module that gives packs and items, reported under its module name.
    /// </summary>
    public interface IMetaCollectorAnalytics : IAnalyticsObservable
    {
        event PackEvent packCollected;
        event ItemCollectEvent itemCollected;
    }
}
