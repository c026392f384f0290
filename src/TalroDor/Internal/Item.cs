using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// An item placed in a level portion, with the object the new-item popup shows for it.
    /// </summary>
    public class Item : MonoBehaviour
    {
        public ITEM_TYPE itemType;
        [SerializeField] GameObject objectToShowInUI;

        /// <summary>
        /// Null when the item has nothing to show in the popup.
        /// </summary>
        public GameObject GetObjectToShowInUI()
        {
            return objectToShowInUI;
        }
    }
}
