/*
 * Turns pack and item collection events from IMetaCollectorAnalytics objects into meta analytics
 * events. Bind and Unbind add and remove the two handlers. Each handler adds its parameters to
 * eventCustomData. It also adds the module open id that MetaScopeAnalyticsObserver last stored in
 * BinaryPrefs, so a collection can be linked to the module opening it happened in.
 */
using System;
using TalraTia.Tech;

namespace TalraTia.Tool.CalroRexHelper
{
    
    public class MetaCollectAnalyticsObserver : AnalyticsObserver
    {
        /// <summary>
        /// IsCandidate uses this type, so only objects that implement IMetaCollectorAnalytics reach
        /// Bind and Unbind.
        /// </summary>
        public override Type TypeWatched => typeof(IMetaCollectorAnalytics);
        public override string EventType => "meta";

        public override void Bind(IAnalyticsObservable observable)
        {
            if (observable is IMetaCollectorAnalytics metaCollectorAnalytics)
            {
                // Bind runs once per attach and Unbind removes the same handlers, so an object
                // that is enabled, disabled and re-enabled still has one subscription.
                metaCollectorAnalytics.packCollected += OnPackCollected;
                metaCollectorAnalytics.itemCollected += OnItemCollected;
            }
        }

        public override void Unbind(IAnalyticsObservable observable)
        {
            if (observable is IMetaCollectorAnalytics metaCollectorAnalytics)
            {
                metaCollectorAnalytics.packCollected -= OnPackCollected;
                metaCollectorAnalytics.itemCollected -= OnItemCollected;
            }
        }

        /// <summary>
        /// Sends meta_pack_collected with the pack name, pack id, module name and current module
        /// open id.
        /// </summary>
        void OnPackCollected(int _id,string _name, string _moduleName)
        {
            eventCustomData.Add(MetaAnalyticsHelper.PackName, _name);
            eventCustomData.Add(MetaAnalyticsHelper.PackId, _id);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleName, _moduleName);
            // Reads the id written by the latest module open event. It is not cleared on close, so
            // it stays set after the module closes.
            var moduleOpenId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId); 
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, moduleOpenId);

            TrackEvent(MetaAnalyticsHelper.MetaPackCollected);
        }

        /// <summary>
        /// Sends meta_item_collected. The item's pack id is included so items can be grouped with
        /// their pack event.
        /// </summary>
        void OnItemCollected(int id,int packId,string name, int amount, string moduleName)
        {
            eventCustomData.Add(MetaAnalyticsHelper.ItemName, name);
            eventCustomData.Add(MetaAnalyticsHelper.ItemId, id);
            eventCustomData.Add(MetaAnalyticsHelper.PackId, packId);
            eventCustomData.Add(MetaAnalyticsHelper.ItemQuantity, amount);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleName, moduleName);
            var moduleOpenId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId); 
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, moduleOpenId);

            TrackEvent(MetaAnalyticsHelper.MetaItemCollected);
        }
    }
}
