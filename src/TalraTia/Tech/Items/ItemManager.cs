using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Finds items and packs by id. Lists left empty in the scene, or on a manager made on first
    /// use, are filled from the Resources folder "Data".
    /// </summary>
    public class ItemManager : SingletonMB<ItemManager>
    {
        private const string DataPath = "Data";

        [SerializeField] private List<Item> items = new List<Item>();
        [SerializeField] private List<Pack> packs = new List<Pack>();

        private List<Item> Items
        {
            get
            {
                if (items.Count == 0)
                    items = Resources.LoadAll<Item>(DataPath).ToList();
                return items;
            }
        }

        private List<Pack> Packs
        {
            get
            {
                if (packs.Count == 0)
                    packs = Resources.LoadAll<Pack>(DataPath).ToList();
                return packs;
            }
        }

        /// <summary>
        /// Null when no item has the id.
        /// </summary>
        public Item GetItem(int _id)
        {
            return Items.Find(x => x != null && x.id == _id);
        }

        public List<T> GetItems<T>() where T : Item
        {
            return Items.OfType<T>().ToList();
        }

        public Pack GetPack(int _id)
        {
            return GetPack(x => x.id == _id);
        }

        public Pack GetPack(Func<Pack, bool> _predicate)
        {
            return Packs.FirstOrDefault(x => x != null && _predicate(x));
        }
    }
}
