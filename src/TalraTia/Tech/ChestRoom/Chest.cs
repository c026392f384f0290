namespace TalraTia.Tech.ChestRoom
{
    using UnityEngine.UI;
    using UnityEngine;

    /// <summary>
    /// Main chest class: receives its sprite and color, reacts on click and opens
    /// itself by calling the chestVisual.
    /// </summary>
    public class Chest : MonoBehaviour
    {
        public bool isOpen = false;
        public ChestVisual chestVisual;
        public GameObject chestHidderBig;
        public GameObject chestHidderText;
        private ChestHidder chestHidder;
        
        private Button button;

        /// <summary>
        /// Sets required callbacks and starts effects with optional delay.
        /// </summary>
        /// <param name="_delay">Optional delay to start visual effects.</param>
        public void SetUp(float _delay)
        {
            // Without a Button, the error is logged and the chest never reacts to clicks.
            this.button = GetComponent<Button>();
            if (this.button == null)
            {
                Debug.LogError("No Button component found on chest prefab " + name);
            }
            else
            {
                this.button.onClick.AddListener(OnClick);
            }

            this.chestVisual.SetUp(_delay);
        }

        private void OnClick()
        {
            // Open chests ignore clicks. The room decides through OnUseKey whether to open this
            // one.
            if (!this.isOpen)
            {
                ChestRoom.OnUseKey.Invoke(this);
            }
        }

        public void OpenChest()
        {
            // The listener is removed so later clicks never reach the room again.
            this.button.onClick.RemoveListener(OnClick);
            this.chestVisual.Open();
            this.isOpen = true;
        }

        public void ShowContent(Sprite _sprite, Color _color, int _amount = -1)
        {
            GameObject _go;
            // The default -1, 0 and 1 use the big icon prefab; 2 or more use the text prefab. Both
            // receive the amount as text, for example "-1".
            if (_amount < 2)
            {
                _go = Instantiate(this.chestHidderBig, transform);
            }
            else
            {
                _go = Instantiate(this.chestHidderText, transform);
            }
            this.chestHidder = _go.GetComponent<ChestHidder>();
            this.chestHidder.Set(_amount.ToString(), _sprite, _color);
            chestHidder.Open();
        }

        /// <summary>
        /// Stops its visual and animaitons.
        /// </summary>
        public void Clean()
        {
            // This stops only coroutines started on this component.
            this.StopAllCoroutines();
            this.chestVisual.Clean();
        }
    }
}
