/*
 * Each frame, including in the editor, this resizes a GridLayoutGroup's cells so that `column` by
 * `line` cells, plus padding and spacing, fill this object's RectTransform. Width and height are
 * solved separately, so cells can be non-square.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TalraTia.Tool.Shop
{
    [ExecuteInEditMode]
    public class DynamicGridLayoutGroup : MonoBehaviour
    {
        public uint line;
        public uint column;
        public GridLayoutGroup gridLayoutGroup;
        private RectTransform rectTransform;
        void Start()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        // Update is called once per frame
        void Update()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            var paddingHorizontal = gridLayoutGroup.padding.right + gridLayoutGroup.padding.left;
            var paddingVertical = gridLayoutGroup.padding.top + gridLayoutGroup.padding.bottom;
            // Example: width 500, column 4, spacing.x 10, padding 10+10 gives (500 - (3*10 + 20))
            // / 4 = 112.5.
            var width = (rectTransform.rect.width - ((column - 1) * gridLayoutGroup.spacing.x + paddingHorizontal)) / column;
            var length = (rectTransform.rect.height - ((line - 1) * gridLayoutGroup.spacing.y + paddingVertical)) / line;
            gridLayoutGroup.cellSize = new Vector2(width, length);
            
            
        }
    }
}
