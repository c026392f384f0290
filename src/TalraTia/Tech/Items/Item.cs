using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Something the player can own, found by id through ItemManager; its name is the asset's name.
    /// </summary>
    public abstract class Item : ScriptableObject
    {
        public int id;
        public Sprite icon;
        public Color color = Color.white;

        /// <summary>
        /// Gives the player _amount of this item.
        /// </summary>
        public abstract void Collect(int _amount);
    }
}
