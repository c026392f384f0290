using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// A look for the player's racer. Whether it is owned (IsCollected) and worn (IsUsed) is kept
    /// in BinaryPrefs under the skin's id; a disabled skin is not offered.
    /// </summary>
    [CreateAssetMenu(fileName = "Skin", menuName = "TalraTia/Items/Item/Skin")]
    public class Skin : Item
    {
        public bool enabled = true;
        public GameObject previewPrefab;
        public GameObject shoe;

        public bool IsCollected
        {
            get { return BinaryPrefs.GetInt("Skin_Collected_" + id, 0) == 1; }
            set { BinaryPrefs.SetInt("Skin_Collected_" + id, value ? 1 : 0); }
        }

        /// <summary>
        /// Setting it to true selects the skin, which SkinManager announces with OnSkinSelected.
        /// Other skins keep their flag: RestIsUsed clears them first.
        /// </summary>
        public bool IsUsed
        {
            get { return BinaryPrefs.GetInt("Skin_Used_" + id, 0) == 1; }
            set
            {
                BinaryPrefs.SetInt("Skin_Used_" + id, value ? 1 : 0);
                if (value)
                    SkinManager.Instance.OnSkinSelectedInvoker(this);
            }
        }

        /// <summary>
        /// A skin is owned once, whatever the amount.
        /// </summary>
        public override void Collect(int _amount)
        {
            SkinManager.Instance.CollectSkin(this);
        }
    }
}
