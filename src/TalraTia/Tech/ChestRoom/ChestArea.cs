/*
 * Keeps a list of chest instances under a grid. FillGrid tops the list up to a requested count.
 * IsChestAvailable reports whether any chest is still closed. Clean stops and destroys every
 * chest, then empties the list so the next FillGrid starts from zero.
 */
namespace TalraTia.Tech.ChestRoom
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Contains all chests.
    /// </summary>
    public class ChestArea : MonoBehaviour
    {
        private readonly List<Chest> chests = new List<Chest>();
        public Chest chest;
        public GameObject chestGrid;

        public void FillGrid(int _numberOfChests)
        {
            // Only the shortfall is created, so asking for fewer chests than exist creates none.
            int _numberToInstantiate = _numberOfChests - this.chests.Count;
            float _delay = 0;
            for (int i = 0; i < _numberToInstantiate; i++)
            {
                GameObject _go = Instantiate(this.chest.gameObject, this.chestGrid.transform);
                this.chests.Add(_go.GetComponent<Chest>());
                this.chests[this.chests.Count - 1].SetUp(_delay);
                // Staggers the effects of new chests: the third one created starts 0.2 seconds
                // after the first.
                _delay += 0.1f;
            }
        }

        public bool IsChestAvailable()
        {
            for (int i = 0; i < this.chests.Count; i++)
            {
                if (!chests[i].isOpen)
                {
                    return true;
                }
            }
            return false;
        }

        public void Clean()
        {
            for (int i = 0; i < this.chests.Count; i++)
            {
                this.chests[i].Clean();
                DestroyImmediate(this.chests[i].gameObject);
            }

            this.chests.Clear();
        }
    }
}
