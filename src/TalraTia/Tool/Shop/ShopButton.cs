using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// The menu's shop button, shown and hidden through its Canvas and GraphicRaycaster.
    /// </summary>
    public class ShopButton : MonoBehaviour
    {
        [SerializeField] private Canvas canvas;
        [SerializeField] private GraphicRaycaster graphicRaycaster;

        public void DOEnableCanvas()
        {
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public void ShowButton()
        {
            DOEnableCanvas();
        }

        public void HideButton()
        {
            canvas.enabled = false;
            graphicRaycaster.enabled = false;
        }
    }
}
