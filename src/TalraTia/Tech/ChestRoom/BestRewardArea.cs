namespace TalraTia.Tech.ChestRoom
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// This class contols the best reward vfx on the chest room.
    /// </summary>
    public class BestRewardArea : MonoBehaviour
    {
        public Image image;

        /// <summary>
        /// A null sprite makes the Image draw a plain rectangle in the given color.
        /// </summary>
        public void SetUp(Sprite _sprite, Color _color)
        {
            this.image.sprite = _sprite;
            this.image.color = _color;
        }
    }
}
