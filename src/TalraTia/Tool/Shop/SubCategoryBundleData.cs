/*
 * Shop sub-category whose items are bundles. DoOnAllItems walks every item inside every bundle,
 * and Initialize fills the bundle list from server ids when it is given a SubCategoryBundleServer.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    [CreateAssetMenu(fileName = "SubCategoryBundle", menuName = "TalraTia/Shop/Sub Category/Bundle")] 
    public class SubCategoryBundleData : SubCategoryData
    {
        public List<Bundle> bundles;

        private ItemManager itemManager;

        protected override void Reset()
        {
            base.Reset();

            bundles = new List<Bundle>();
        }

        /// <summary>
        /// Null bundles and contents whose id ItemManager does not resolve are skipped, so the
        /// action sees only found items. An item that appears in two bundles is visited twice.
        /// </summary>
        public override void DoOnAllItems(Action<Item> _action)
        {
            for (int n = 0; n < bundles.Count; n++)
            {
                Bundle bundle = bundles[n];

                if (bundle == null) continue;

                foreach (PackContent packContent in bundle.contents)
                {
                    Item item = ItemManager.Instance.GetItem(packContent.id);

                    if (item)
                    {
                        _action(item);
                    }
                }
            }
        }

        public override void Initialize(SubCategoryServer subCategoryServer)
        {
            SubCategoryBundleServer subCategoryBundleServer = subCategoryServer as SubCategoryBundleServer;

            // Any other server type is ignored and the asset stays unchanged, base fields
            // included.
            if (subCategoryBundleServer != null)
            {
                base.Initialize(subCategoryServer);

                itemManager = ItemManager.Instance;

                foreach (int bundleId in subCategoryBundleServer.bundleIds)
                {
                    // Appends to the existing list without clearing it. A null result from GetPack
                    // is stored, and DoOnAllItems later skips it.
                    bundles.Add((Bundle)itemManager.GetPack(x => x.id == bundleId));
                }
            }
        }
    }
}
