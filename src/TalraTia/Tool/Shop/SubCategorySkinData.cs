/*
 * Shop sub-category that lists skins. DoOnAllItems passes each non-null skin to an action, and
 * Initialize rebuilds the list from the ids in a SubCategorySkinServer.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    [CreateAssetMenu(fileName = "SubCategorySkinData", menuName = "TalraTia/Shop/Sub Category/Skin")] 
    public class SubCategorySkinData : SubCategoryData
    {
        public List<Skin> skins;

        private SkinManager skinManager;

        protected override void Reset()
        {
            base.Reset();

            skins = new List<Skin>();
        }

        public override void DoOnAllItems(Action<Item> _action)
        {
            for (int n = 0; n < skins.Count; n++)
            {
                Skin skin = skins[n];

                if (skin == null) continue;

                _action(skin);
            }
        }

        public override void Initialize(SubCategoryServer subCategoryServer)
        {
            SubCategorySkinServer subCategorySkinServer = subCategoryServer as SubCategorySkinServer;

            if (subCategorySkinServer != null)
            {
                base.Initialize(subCategoryServer);

                skinManager = SkinManager.Instance;

                // An empty id array keeps the skins set on the asset; only a non-empty one
                // replaces the list.
                if(subCategorySkinServer.skinIds.Length != 0)
                {
                  skins = new List<Skin>();
                }

                foreach (int skinId in subCategorySkinServer.skinIds)
                {
                    // Each id is resolved through SkinManager. A null result is kept in the list,
                    // and DoOnAllItems skips it.
                    skins.Add(skinManager.GetSkin(x => x.id == skinId));
                }
            }
        }
    }
}
