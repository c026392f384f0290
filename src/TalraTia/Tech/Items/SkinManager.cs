using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Owns the skins' state: collecting one (saved at once) and announcing the selected one with
    /// OnSkinSelected.
    /// </summary>
    public class SkinManager : SingletonMB<SkinManager>
    {
        public event Action<Skin> OnSkinSelected;

        private List<Skin> Skins
        {
            get { return ItemManager.Instance.GetItems<Skin>(); }
        }

        /// <summary>
        /// The first skin that matches; null when none does.
        /// </summary>
        public Skin GetSkin(Func<Skin, bool> _predicate)
        {
            return Skins.FirstOrDefault(_predicate);
        }

        public void CollectSkin(Skin _skin)
        {
            _skin.IsCollected = true;
            BinaryPrefs.ForceSave();
        }

        /// <summary>
        /// Clears the worn flag of every skin, before one is selected.
        /// </summary>
        public void RestIsUsed()
        {
            foreach (Skin skin in Skins)
            {
                if (skin.IsUsed)
                    skin.IsUsed = false;
            }
        }

        /// <summary>
        /// Raised by Skin.IsUsed when a skin is selected.
        /// </summary>
        public void OnSkinSelectedInvoker(Skin _skin)
        {
            OnSkinSelected?.Invoke(_skin);
        }
    }
}
