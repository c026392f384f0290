using TalroDor.Internal.Spline;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Draws a spline with a LineRenderer: points at even steps along it, in world space where the
    /// spline lies.
    /// </summary>
    public class LineRendererFromSpline : MonoBehaviour
    {
        [SerializeField] private LineRenderer lineRenderer;
        [SerializeField] private int pointCount = 50;

        public Spline Spline { get; set; }

        /// <summary>
        /// Falls back to the renderer on this object, as Hide may be called before this Awake.
        /// </summary>
        private LineRenderer Line
        {
            get
            {
                if (lineRenderer == null)
                    lineRenderer = GetComponent<LineRenderer>();
                return lineRenderer;
            }
        }

        public void Hide()
        {
            Line.enabled = false;
        }

        /// <summary>
        /// A spline missing or without length hides the line instead.
        /// </summary>
        public void Draw()
        {
            float length = Spline != null ? Spline.Length : 0f;
            if (length <= 0f)
            {
                Hide();
                return;
            }

            int count = Mathf.Max(2, pointCount);
            Vector3[] points = new Vector3[count];
            for (int i = 0; i < count; i++)
                points[i] = Spline.transform.TransformPoint(Spline.GetSampleAtDistance(length * i / (count - 1)).location);

            Line.positionCount = count;
            Line.SetPositions(points);
            Line.enabled = true;
        }
    }
}
