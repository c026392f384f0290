/*
 * Links the Canvas and CanvasGroup of one item in the top-left grid menu.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class GridTopLeftElement : MonoBehaviour
    {
        public Canvas canvas;
        public CanvasGroup canvasGroup;
    }
}
