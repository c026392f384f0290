// Stand-in for UnityEngine.RectTransform, Canvas, CanvasGroup and RectOffset (the Unity engine is
// not available here): rectangles laid out from the parent's rectangle by anchors, pivot and
// sizeDelta; a root screen-space Canvas covers the screen (divided by its CanvasScaler's scale).
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>The rectangle in local space: its size from the parent's rectangle and the anchors, placed by the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The pivot's position relative to the anchors' reference point in the parent's rectangle.</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference();
                return new Vector2(localPosition.x - reference.x, localPosition.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        Vector2 Size()
        {
            Canvas canvas = gameObject == null ? null : gameObject.GetComponent<Canvas>();
            if (canvas != null && canvas.renderMode != RenderMode.WorldSpace && !(parent is RectTransform))
                return new Vector2(Screen.width, Screen.height) * (1f / canvas.scaleFactor);
            if (!(parent is RectTransform p)) return m_SizeDelta;
            Rect parentRect = p.rect;
            return new Vector2(parentRect.width * (anchorMax.x - anchorMin.x) + m_SizeDelta.x,
                parentRect.height * (anchorMax.y - anchorMin.y) + m_SizeDelta.y);
        }

        Vector2 AnchorReference()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x),
                r.y + r.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
        }
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;

        /// <summary>The CanvasScaler's scale on the current screen, 1 without a scaler.</summary>
        public float scaleFactor
        {
            get
            {
                var scaler = GetComponent<UI.CanvasScaler>();
                return scaler != null && scaler.enabled ? scaler.ScaleFactor() : 1f;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
    }
}
