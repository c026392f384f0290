using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.TestApp
{
    /// <summary>
    /// Two-colour background of the creative test app: a top and a bottom image.
    /// </summary>
    public class CanvasBackground : MonoBehaviour
    {
        [SerializeField] private Image imageTop;
        [SerializeField] private Image imageBottom;

        /// <summary>
        /// 0 is the top colour, any other index the bottom one.
        /// </summary>
        public Color GetColor(int index)
        {
            return index == 0 ? imageTop.color : imageBottom.color;
        }

        public void SetColor(Color topColor, Color bottomColor)
        {
            imageTop.color = topColor;
            imageBottom.color = bottomColor;
        }
    }
}
