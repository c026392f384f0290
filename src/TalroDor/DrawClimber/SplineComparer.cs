using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Tells whether a drawn spline has the shape of a reference one. Both are sampled at even
    /// steps along their length, in their own local space, centred and brought to one length, so
    /// only the shape counts, not where or how big it was drawn; the line may be drawn either way.
    /// </summary>
    public class SplineComparer : MonoBehaviour
    {
        public Spline ReferenceSpline { get; set; }
        public Spline ComparedSpline { get; set; }

        [SerializeField] private int sampleCount = 32;

        /// <summary>
        /// The largest mean gap between matching samples, as a share of the length, that still
        /// passes; for example 0.1 allows an average gap of a tenth of the line.
        /// </summary>
        [SerializeField] private float maxDifference = 0.1f;

        /// <summary>
        /// Raised by Compare after a pass or a fail (for example the drawing plane's green or red
        /// flash, or a new reference to draw).
        /// </summary>
        public UnityEvent OnPassed;
        public UnityEvent OnFailed;

        /// <summary>
        /// True when the shapes match; a spline missing or without length never does.
        /// </summary>
        public bool Compare()
        {
            Vector3[] reference = Sample(ReferenceSpline);
            Vector3[] compared = Sample(ComparedSpline);

            bool passed = false;
            if (reference != null && compared != null)
            {
                float difference = Mathf.Min(Difference(reference, compared, false), Difference(reference, compared, true));
                passed = difference <= maxDifference;
            }

            if (passed)
                OnPassed?.Invoke();
            else
                OnFailed?.Invoke();
            return passed;
        }

        /// <summary>
        /// Evenly spaced points along the spline, moved so that their centre is at zero and divided
        /// by the spline's length.
        /// </summary>
        Vector3[] Sample(Spline spline)
        {
            if (spline == null)
                return null;
            float length = spline.Length;
            if (length <= 0f)
                return null;

            int count = Mathf.Max(2, sampleCount);
            Vector3[] points = new Vector3[count];
            Vector3 centre = Vector3.zero;
            for (int i = 0; i < count; i++)
            {
                points[i] = spline.GetSampleAtDistance(length * i / (count - 1)).location;
                centre += points[i];
            }
            centre /= count;

            for (int i = 0; i < count; i++)
                points[i] = (points[i] - centre) / length;
            return points;
        }

        static float Difference(Vector3[] a, Vector3[] b, bool reversed)
        {
            float sum = 0f;
            for (int i = 0; i < a.Length; i++)
                sum += (a[i] - b[reversed ? b.Length - 1 - i : i]).magnitude;
            return sum / a.Length;
        }
    }
}
