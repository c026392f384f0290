using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveBexSdk.Internal.CalroRex.RemoteConfig;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tool.CalroRexHelper;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// The shop's sections and skin offers. A section left unset stands for every skin, so a shop
    /// made on first use still offers them; sections left empty come from the Resources folder
    /// "Data".
    /// </summary>
    public class Shop : SingletonMB<Shop>
    {
        private const string DataPath = "Data";

        [SerializeField] private List<SubCategoryData> subCategories = new List<SubCategoryData>();
        [SerializeField] private SubCategoryData chestRoomSkins;
        [SerializeField] private SubCategoryData freeSkins;

        private Skin freeSkin;

        private List<SubCategoryData> SubCategories
        {
            get
            {
                if (subCategories.Count == 0)
                    subCategories = Resources.LoadAll<SubCategoryData>(DataPath).ToList();
                return subCategories;
            }
        }

        /// <summary>
        /// The skin offered for free (by a rewarded video), kept until it is collected; null once
        /// every skin of freeSkins is owned.
        /// </summary>
        public Skin FreeSkin
        {
            get
            {
                if (freeSkin == null || freeSkin.IsCollected)
                    freeSkin = GetSkin(freeSkins);
                return freeSkin;
            }
        }

        private void Start()
        {
            RemoteConfigHelper.SubscribeAndInit(_error => Initialize(RemoteConfigManager.Instance.GetSubclassesItems<SubCategoryServer>()));
        }

        /// <summary>
        /// Hands each section the remote settings' data with its id, once remote config has
        /// loaded its SubCategoryServer items.
        /// </summary>
        public void Initialize(List<SubCategoryServer> _servers)
        {
            foreach (SubCategoryServer server in _servers)
            {
                foreach (SubCategoryData subCategory in SubCategories)
                {
                    if (subCategory != null && subCategory.id == server.id)
                        subCategory.Initialize(server);
                }
            }
        }

        /// <summary>
        /// How many skins the chest room can give are owned; _max is how many it can give.
        /// </summary>
        public int ChestRoomSkinsUnlocked(out int _max)
        {
            List<Skin> skins = SkinsOf(chestRoomSkins);
            _max = skins.Count;
            return skins.Count(x => x.IsCollected);
        }

        /// <summary>
        /// A random enabled skin of the section not owned yet; null when there is none.
        /// </summary>
        public Skin GetSkin(SubCategoryData _subCategory)
        {
            return SkinsOf(_subCategory).FindAll(x => x.enabled && !x.IsCollected).GetRandomValue();
        }

        /// <summary>
        /// Grants the free skin, once its rewarded video is watched, and puts it on.
        /// </summary>
        public void RequestPurchase()
        {
            Skin skin = FreeSkin;
            if (skin == null)
                return;

            SkinManager.Instance.CollectSkin(skin);
            SkinManager.Instance.RestIsUsed();
            skin.IsUsed = true;
            freeSkin = null;
        }

        private List<Skin> SkinsOf(SubCategoryData _subCategory)
        {
            if (_subCategory == null)
                return ItemManager.Instance.GetItems<Skin>();

            List<Skin> skins = new List<Skin>();
            _subCategory.DoOnAllItems(item =>
            {
                if (item is Skin skin)
                    skins.Add(skin);
            });
            return skins;
        }
    }
}
