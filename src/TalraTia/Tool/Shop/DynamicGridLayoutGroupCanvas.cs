/*
 * Each frame, including in the editor, this sizes a GridLayoutGroup's cells so a `column` by
 * `line` grid fits a container RectTransform. By default the container is the RectTransform of the
 * nearest Canvas found from this object's grandparent upward. Cells are kept square by taking the
 * smaller of the fitted width and height, so the grid never overflows either axis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tool.Shop
{
    [ExecuteInEditMode]// can display in unity editing stage
    public class DynamicGridLayoutGroupCanvas : MonoBehaviour
    {
        public uint line;
        public uint column;
        public GridLayoutGroup gridLayoutGroup;
        public RectTransform containerRectTransform;
        void Start()
        {
            if(containerRectTransform == null)
            {
                // The search begins at the grandparent, so this object must sit at least two
                // levels below a Canvas. GetComponentInParent also checks that grandparent itself.
                containerRectTransform = transform.parent.parent.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Nothing is resized until a grid is assigned, which keeps edit-mode updates quiet on
            // a half-set-up object.
            if (gridLayoutGroup != null)
            {
                if (containerRectTransform == null)
                {
                    containerRectTransform = transform.parent.parent.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
                }
                var paddingHorizontal = gridLayoutGroup.padding.right + gridLayoutGroup.padding.left;
                var paddingVertical = gridLayoutGroup.padding.top + gridLayoutGroup.padding.bottom;
                var width = (containerRectTransform.rect.width - ((column - 1) * gridLayoutGroup.spacing.x + paddingHorizontal)) / column;
                var length = (containerRectTransform.rect.height - ((line - 1) * gridLayoutGroup.spacing.y + paddingVertical)) / line;
                // Example: fitted width 120 and height 90 give 90 by 90 cells, leaving spare
                // horizontal room.
                var cellSize = Mathf.Min(width, length);
                gridLayoutGroup.cellSize = new Vector2(cellSize, cellSize);
            }
        }
    }
}
