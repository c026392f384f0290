using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using UnityEngine;
namespace TalroDor.Internal
{
    /// <summary>
    /// Scene singleton that decides which item unlock to show and records it so each type is shown
    /// only once.
    /// </summary>
    public class PanelNewItemUnlockedControllerSO : AAMonoBehaviour
    {
        
        // A static instance of the singleton
        public static PanelNewItemUnlockedControllerSO instance;
        
        [SerializeField] public GameObject myGameObject;
        [SerializeField] public PanelNewItemUnlocked panelNewItemUnlocked;
        [SerializeField] GlobalPlayerPrefsListString _listItemsAlreadyUnlocked;

        private GameObject instantiateObjectToShow;

        void Awake()
        {
            instance = this;
        }

        public void DONewItemPanelLogic(List<Item> allItems)
        {
            Show(allItems);
        }

        public void Set_listItemsAlreadyUnlocked(GlobalPlayerPrefsListString l)
        {
            // Only the first list assigned is kept; later calls are ignored.
            if (_listItemsAlreadyUnlocked == null) _listItemsAlreadyUnlocked = l;
        }

        [ContextMenu("Active Container In Editor")]
        private void ActiveContainer()
        {
            myGameObject.SetActive(true);
            CyveBexSdk.Internal.CrossPromo.ResizeCrossPromo.PushItemEvent?.Invoke(false);
        }

        /// <summary>
        /// Call this method to show the panel with the attribut name of the next item to unlock.
        /// It will check in the PlayerPrefs if this player don't already unlock the item.
        /// If already exist in the PlayerPrefs, do not show the panel.
        /// </summary>
        public void Show(List<Item> items)
        {
            if (items == null || _listItemsAlreadyUnlocked == null)
            {
                return;
            }
            
            List<string> listItemsAlreadyUnlocked = _listItemsAlreadyUnlocked.Value;
            
            if (listItemsAlreadyUnlocked == null)
            {
                return;
            }
            
            // Shows at most one item per call: the first whose type is not yet recorded.
            foreach (var itemToShow in items)
            {
                if (itemToShow != null &&
                    listItemsAlreadyUnlocked.Find(s => string.Compare(s, itemToShow.itemType.ToString()) == 0) == null)
                {
                    Show(itemToShow);
                    return;
                }
            }
            
        }

        public void Show(Item itemToShow)
        {
            if (itemToShow == null)
            {
                return;
            }
            
            List<string> listItemsAlreadyUnlocked = _listItemsAlreadyUnlocked.Value;
            
            if (listItemsAlreadyUnlocked == null)
            {
                return;
            }
            ITEM_TYPE itemType = itemToShow.itemType;
            
            
            // Items without a UI object are skipped and are not recorded as shown.
            if (itemToShow.GetObjectToShowInUI() == null)
            {
                return;
            }
            
            //Instantiate the object like in BASKET to shoz him
            GameObject itemObject =
                Instantiate<GameObject>(itemToShow.GetObjectToShowInUI());

            itemObject.transform.SetParent(null);
            
            // Checked again here because Show(Item) can be called directly; the clone made above
            // is destroyed when already recorded.
            foreach (var res in listItemsAlreadyUnlocked)
            {
                if (string.Compare(res, itemToShow.itemType.ToString()) == 0)
                {
                    Destroy(itemObject.gameObject);
                    return;
                }
            }
            
            // Recorded before display, so the popup will not show again even if it is closed
            // early.
            listItemsAlreadyUnlocked.Add(itemType.ToString());
            _listItemsAlreadyUnlocked.Value = listItemsAlreadyUnlocked;

            // Remove rigidbodies like cage
            foreach (var body in itemObject.transform.GetComponentsInChildren<Rigidbody>())
            {
                // Removing rigidbodies keeps the preview still instead of falling under physics.
                Destroy(body);
            }

            ActiveContainer();
            
            // Moved to the UI layer, including inactive children, so the UI camera renders the
            // whole object.
            itemObject.gameObject.layer =  LayerMask.NameToLayer("UI");
            // On retrouve tous les enfants ("child") d'un GO, y compris ses propres enfants, et leurs propres enfants aillant des enfants, etc
            foreach (var childTransform in itemObject.GetComponentsInChildren<Transform>(true))
            {
                childTransform.gameObject.layer =  LayerMask.NameToLayer("UI");
            }

            // Give each renderer its own material instance, keeping the shared material's color
            foreach (var meshRenderer in itemObject.GetComponentsInChildren<MeshRenderer>(true))
            {
                meshRenderer.material.color = meshRenderer.sharedMaterial.color;
            }

            // Colliders off so the preview cannot trigger gameplay contacts.
            foreach (var childCollider in itemObject.GetComponentsInChildren<Collider>(true))
            {
                childCollider.enabled = false;
            }

            panelNewItemUnlocked.Show(itemObject.transform, itemType);
        }
        
    }
}
