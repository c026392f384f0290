/*
 * Samples a chain of cubic Bezier segments, built from child BezierNode objects, into points
 * spaced by arc length, and can feed those points to a LineRenderer. Each pair of neighbouring
 * nodes forms one segment: from a node, through its controlPointStart and the next node's
 * controlPointEnd, to the next node; loop adds a closing segment from the last node back to the
 * first. CurveExtract fills three parallel lists through DivideCurveIntoSteps, which finds each
 * point's curve parameter with FindTValue by Newton's method on a Simpson arc-length integral.
 * UpdateLineRenderer reads those lists, so an extraction must run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    [ExecuteInEditMode]
    public class BezierCurve : MonoBehaviour
    {
        /// <summary>
        /// Holds the last step length passed to the precision overload of CurveExtract. Sampling
        /// uses the method argument, not this field.
        /// </summary>
        public float curvePrecision = 0.1f;

        public BezierNode[] bezierNodes;
        public bool loop = false;
        public bool doStretch = false;

        public LineRenderer lineRenderer;
        public Color outlineColor = Color.yellow;
        public bool showLinePreview = true;

        Color[] colorsArray = { Color.white, Color.red, Color.blue, Color.magenta, Color.black };

        /// <summary>
        /// pointList, distanceList and tangentList are parallel: entry i of each holds a sample,
        /// its cumulative straight-line distance from the first sample, and the unnormalized
        /// derivative at that sample. Each extraction replaces all three lists.
        /// </summary>
        [HideInInspector]
        public List<Vector3> pointList;
        [HideInInspector]
        public List<float> distanceList;
        [HideInInspector]
        public List<Vector3> tangentList;

        [HideInInspector]
        public Vector3 startPosition;
        [HideInInspector]
        public Vector3 endPosition;
        /// <summary>
        /// The sum of straight distances between consecutive samples, equal to the last
        /// distanceList entry after an extraction. The parameterless UpdateLineRenderer uses it as
        /// its upper bound.
        /// </summary>
        [HideInInspector]
        public float curveLength = 0f;

        float resolution = 0.025f;
        List<Vector3> gizmoPoints;

        /// <summary>
        /// The positions last handed to the LineRenderer; each update rebuilds this list.
        /// </summary>
        [SerializeField]
        public List<Vector3> lineRendererPoints = new List<Vector3>();

        /// <summary>
        /// Scratch state shared by the sampling methods. rest carries the offset from one segment
        /// into the next. sectionLength keeps the last step length across calls and is read before
        /// it is reassigned. arcLength holds the speed from FindTValue's latest iteration, and dist
        /// the last chord length.
        /// </summary>
        float rest;
        float arcLength;
        float dist;
        float sectionLength;

        /// <summary>
        /// Looks for child nodes only when none were assigned. startPosition and endPosition are
        /// set here only in that case; otherwise the first CurveExtract sets them.
        /// </summary>
        void Awake()
        {

            if (bezierNodes == null || bezierNodes.Length == 0)
            {
                bezierNodes = GetComponentsInChildren<BezierNode>();

                if (bezierNodes.Length != 0)
                {
                    startPosition = bezierNodes[0].transform.position;
                    endPosition = bezierNodes[bezierNodes.Length - 1].transform.position;
                    // A closed loop ends where it starts.
                    if (loop)
                        endPosition = startPosition;
                }
            }

            // Uses Unity's object check, so a missing or destroyed LineRenderer is skipped.
            if (lineRenderer)
                lineRenderer.startColor = lineRenderer.endColor = outlineColor;
        }

        /// <summary>
        /// Draws every extracted sample, since all cumulative distances lie between 0 and
        /// curveLength. With fewer than two nodes it does nothing.
        /// </summary>
        public void UpdateLineRenderer()
        {
            if (bezierNodes != null)
            {
                if (bezierNodes == null || bezierNodes.Length >= 2)
                {
                    UpdateLineRenderer(0f, curveLength);
                }
            }
        }

        /// <summary>
        /// Reads the nodes from the children again on each call, so edits to the nodes take effect.
        /// The returned list is pointList itself, so editing it changes what UpdateLineRenderer
        /// draws.
        /// </summary>
        public List<Vector3> CurveExtract(float precision = 0.2f, bool stretch = false)
        {
            this.curvePrecision = precision;
            this.doStretch = stretch;

            // The order of the children in the hierarchy sets the order of the nodes, and so the
            // order of the segments.
            bezierNodes = GetComponentsInChildren<BezierNode>();

            if (bezierNodes.Length != 0)
            {
                startPosition = bezierNodes[0].transform.position;
                endPosition = bezierNodes[bezierNodes.Length - 1].transform.position;
                if (loop)
                    endPosition = startPosition;

                pointList = new List<Vector3>();
                distanceList = new List<float>();
                tangentList = new List<Vector3>();

                // Only this overload seeds the lists with node 0 itself at distance 0.
                pointList.Add(bezierNodes[0].transform.position);
                distanceList.Add(0f);
                // The tangent runs towards the next node; a chain of one node takes itself as next.
                int next = Mathf.Min(1, bezierNodes.Length - 1);
                tangentList.Add(GetVelocity(0f, bezierNodes[0].transform.position,
                    bezierNodes[0].controlPointStart.transform.position, bezierNodes[next].controlPointEnd.transform.position, bezierNodes[next].transform.position));

                // curveLength and rest restart at 0, but sectionLength keeps the step from the
                // previous call.
                curveLength = 0f;

                rest = 0f;

                for (var i = 0; i < bezierNodes.Length - 1; i++)
                {

                    // A missing or destroyed node ends extraction with an empty result, but the
                    // member lists keep the samples added so far.
                    if (bezierNodes[i] == null || bezierNodes[i + 1] == null)
                        return new List<Vector3>();

                    // rest carries the leftover of each segment into the next, so the spacing
                    // continues across the join.
                    rest = DivideCurveIntoSteps(bezierNodes[i].transform.position, bezierNodes[i].controlPointStart.transform.position, bezierNodes[i + 1].controlPointEnd.transform.position, bezierNodes[i + 1].transform.position, precision, stretch, rest);

                }

                if (loop)
                {
                    rest = DivideCurveIntoSteps(bezierNodes[bezierNodes.Length - 1].transform.position, bezierNodes[bezierNodes.Length - 1].controlPointStart.transform.position, bezierNodes[0].controlPointEnd.transform.position, bezierNodes[0].transform.position, precision, stretch, rest);
                }

                return pointList;
            }
            else
            {
                return new List<Vector3>();
            }
        }

        /// <summary>
        /// Places samples by consuming the caller's list of step lengths from its front. The list
        /// is shortened in place, and any lengths that do not fit on the curve stay in it. This
        /// overload places no sample at node 0.
        /// </summary>
        public List<Vector3> CurveExtract(List<float> lengths, bool stretch = false)
        {
            this.doStretch = stretch;

            bezierNodes = GetComponentsInChildren<BezierNode>();

            if (bezierNodes.Length != 0)
            {
                startPosition = bezierNodes[0].transform.position;
                endPosition = bezierNodes[bezierNodes.Length - 1].transform.position;
                if (loop)
                    endPosition = startPosition;

                pointList = new List<Vector3>();
                distanceList = new List<float>();
                tangentList = new List<Vector3>();

                curveLength = 0f;

                rest = 0f;

                for (var i = 0; i < bezierNodes.Length - 1; i++)
                {

                    if (bezierNodes[i] == null || bezierNodes[i + 1] == null)
                        return new List<Vector3>();

                    rest = DivideCurveIntoSteps(bezierNodes[i].transform.position, bezierNodes[i].controlPointStart.transform.position, bezierNodes[i + 1].controlPointEnd.transform.position, bezierNodes[i + 1].transform.position, lengths, stretch, rest);

                }

                if (loop)
                {
                    rest = DivideCurveIntoSteps(bezierNodes[bezierNodes.Length - 1].transform.position, bezierNodes[bezierNodes.Length - 1].controlPointStart.transform.position, bezierNodes[0].controlPointEnd.transform.position, bezierNodes[0].transform.position, lengths, stretch, rest);
                }

                return pointList;
            }
            else
            {
                return new List<Vector3>();
            }
        }

        /// <summary>
        /// Estimates the arc length of each segment with Simpson's rule, independent of any
        /// sampling. curveLength instead sums the chords between samples, so the two values can
        /// differ.
        /// </summary>
        public float GetCurveLength()
        {
            float length = 0;

            for (var i = 0; i < bezierNodes.Length - 1; i++)
            {
                length += GetLengthSimpsons(0f, 1f, bezierNodes[i].transform.position, bezierNodes[i].controlPointStart.transform.position, bezierNodes[i + 1].controlPointEnd.transform.position, bezierNodes[i + 1].transform.position);
            }

            if (loop)
            {
                length += GetLengthSimpsons(0f, 1f, bezierNodes[bezierNodes.Length - 1].transform.position, bezierNodes[bezierNodes.Length - 1].controlPointStart.transform.position, bezierNodes[0].controlPointEnd.transform.position, bezierNodes[0].transform.position);
            }

            return length;
        }

        /// <summary>
        /// Keeps the samples whose cumulative distance lies within start and end, both inclusive,
        /// so it needs the lists from a prior CurveExtract. With the defaults both bounds are 0,
        /// and only samples at distance 0 pass.
        /// </summary>
        public void UpdateLineRenderer(float start = 0f, float end = 0f)
        {
            if (lineRenderer == null)
            {
                // Without a LineRenderer, the filtered points are only kept in gizmoPoints.
                gizmoPoints = new List<Vector3>();
                for (var i = 0; i < pointList.Count; i++)
                {
                    if (distanceList[i] >= start && distanceList[i] <= end)
                    {
                        gizmoPoints.Add(pointList[i]);
                    }
                }
            }
            else
            {
                lineRenderer.enabled = true;
                // LineRenderer.loop joins the last position back to the first for closed paths.
                lineRenderer.loop = loop;

                lineRenderer.startColor = lineRenderer.endColor = outlineColor;

                lineRenderer.startColor = lineRenderer.endColor = outlineColor;

                lineRendererPoints = new List<Vector3>();
                for (var i = 0; i < pointList.Count; i++)
                {
                    if (distanceList[i] >= start && distanceList[i] <= end)
                    {
                        lineRendererPoints.Add(pointList[i]);
                    }
                }

                // A line needs at least two positions. With fewer, the renderer is disabled but
                // its GameObject stays active.
                if (lineRendererPoints.Count > 1)
                {
                    lineRenderer.gameObject.SetActive(true);

                    lineRenderer.positionCount = lineRendererPoints.Count;
                    
                    lineRenderer.SetPositions(lineRendererPoints.ToArray());
                }
                else
                {
                    lineRenderer.enabled = false;
                }
            }
        }

        /// <summary>
        /// Draws a gizmo polyline through floor(1/precision) steps from p0, so it must run inside a
        /// gizmo drawing callback. When 1/precision is not a whole number the last step falls short
        /// of t = 1; for example, precision 0.3 stops at t = 0.9 and never reaches p3.
        /// </summary>
        void DrawCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float precision)
        {
            Gizmos.color = Color.white;
            Vector3 lastPos = p0;
            for (int i = 1, imax = Mathf.FloorToInt(1 / precision); i <= imax; ++i)
            {
                float t = i * precision;
                Vector3 newPos = DeCasteljausAlgorithm(t, p0, p1, p2, p3);
                Gizmos.DrawLine(lastPos, newPos);
                lastPos = newPos;
            }
        }

        /// <summary>
        /// Evaluates the cubic in Bernstein form: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3
        /// p3. t = 0 gives p0 and t = 1 gives p3; at t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
        /// </summary>
        Vector3 DeCasteljausAlgorithm(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            float u = 1.0f - t;
            float tt = t * t;
            float uu = u * u;
            float uuu = uu * u;
            float ttt = tt * t;

            return (uuu * p0) + (3f * uu * t * p1) + (3f * u * tt * p2) + (ttt * p3);
        }

        /// <summary>
        /// Expanded form of 3[(1-t)^2(b-a) + 2(1-t)t(c-b) + t^2(d-c)]. At t = 0 it equals 3(b-a)
        /// and at t = 1 it equals 3(d-c), so the handles set the direction at each end.
        /// </summary>
        Vector3 DeCasteljausAlgorithmDerivative(float t, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            return t * t * (-3f * (a - 3f * (b - c) - d)) + t * (6f * (a - 2f * b + c)) + (-3f * (a - b));
        }

        /// <summary>
        /// Speed along the curve: the integrand whose integral over t gives the arc length.
        /// </summary>
        float GetArcLengthIntegrand(float t, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            return DeCasteljausAlgorithmDerivative(t, a, b, c, d).magnitude;
        }

        /// <summary>
        /// Composite Simpson's rule: the end values have weight 1, odd interior samples weight 4,
        /// and even interior samples weight 2, all times h/3. Example: for a straight segment from
        /// (0,0,0) through (1,0,0) and (2,0,0) to (3,0,0) the speed is always 3, so (0.05/3)(6 +
        /// 4·30 + 2·27) = 3. Equal bounds give h = 0 and a length of 0.
        /// </summary>
        float GetLengthSimpsons(float tStart, float tEnd, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            int n = 20; // n is the number of intervals; higher values of n will increase accuracy
            float h = (tEnd - tStart) / n;

            float k = GetArcLengthIntegrand(tStart, a, b, c, d) + GetArcLengthIntegrand(tEnd, a, b, c, d);

            float total = 0f;
            for (int j = 1; j < n; j += 2)
            {
                float x_j = tStart + h * j;
                total += GetArcLengthIntegrand(x_j, a, b, c, d);
            }

            float total2 = 0f;
            for (int i = 2; i < n; i += 2)
            {
                float x_i = tStart + h * i;
                total2 += GetArcLengthIntegrand(x_i, a, b, c, d);
            }

            return (h / 3f) * (k + (4f * total) + (2f * total2));
        }

        /// <summary>
        /// Inverts arc length by solving L(t) = d with Newton's method, starting from the linear
        /// guess d / totalLength. totalLength must be nonzero; at 0 the first guess is infinite or
        /// NaN.
        /// </summary>
        float FindTValue(float d, float totalLength, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Initial guess
            float guess = d / totalLength;
            // Stops once a step moves t by less than 0.001, or after at most 1001 iterations. The
            // result is not clamped to the range 0 to 1.
            float tolerance = 0.001f;
            int maxIterations = 1000;
            int i = 0;

            do
            {
                // calculate derivative here (using first derivative of F(t) = int_{t0}^{t} |F'(t)| dt based on Newton's method
                arcLength = GetArcLengthIntegrand(guess, p0, p1, p2, p3);
                // Zero speed, as at coincident control points, would divide by zero, so a tiny
                // speed is used instead, which makes that step very large.
                if (arcLength == 0)
                {
                    arcLength = 0.00001f;
                }

                // Newton update t - (L(t) - d) / |B'(t)|; each iteration integrates again from 0
                // over 20 Simpson intervals.
                float newGuess = guess - ((GetLengthSimpsons(0f, guess, p0, p1, p2, p3) - d) / arcLength);

                // if the difference between the guess and the newGuess is sufficiently small, then break out of the loop
                if (Mathf.Abs(newGuess - guess) < tolerance)
                {
                    break;
                }

                guess = newGuess;
                i++;
            } while (i <= maxIterations);

            return guess; // Found T value for given distance
        }

        /// <summary>
        /// Places samples every sectionLength along one segment, starting rest into it, and appends
        /// them to the three lists.
        /// </summary>
        float DivideCurveIntoSteps(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float precision = 0.1f, bool stretch = true, float rest = 0)
        {
            float length = this.GetLengthSimpsons(0f, 1f, p0, p1, p2, p3);
            // A precision of zero or less would make amount infinite or NaN, so 0.1 is used
            // instead.
            if (precision <= 0f)
            {
                precision = 0.1f;
            }
            // sectionLength here still holds the previous segment's step, or 0 before any sampling
            // has run. Example with rest 0, sectionLength 0, length 1.05 and precision 0.1: (1.05
            // + 0) / 0.1 = 10.5, truncated to 10.
            int amount = (int)((length + (sectionLength - rest)) / precision);
            if (stretch)
            {
                // Stretching shrinks the step so the segment divides evenly; 1.05 over 10 steps
                // gives 0.105. A segment shorter than one step is one step long.
                sectionLength = length / Mathf.Max(1, amount);
            }
            else
            {
                sectionLength = precision;
            }

            // This works out to rest, so the first sample sits rest along this segment; with rest
            // 0 that is the segment's start point.
            float d = 0 + sectionLength - (sectionLength - rest);

            Vector3 oldPos = p0;
            Random.Range(0, colorsArray.Length);

            // In the example, without stretch the samples fall at 0, 0.1, … 0.9 and d ends at 1.0;
            // with stretch they fall at 0, 0.105, … 0.945 and d ends at 1.05.
            for (var i = 1; i <= amount; i++)
            {
                // Maps the arc distance d to the curve parameter t, then evaluates the point at
                // that t.
                float t = FindTValue(d, length, p0, p1, p2, p3);
                Vector3 newPos = DeCasteljausAlgorithm(t, p0, p1, p2, p3);
                pointList.Add(newPos);

                // Calculate distance
                dist = (newPos - oldPos).magnitude;
                // distanceList stores the cumulative straight-line distance between samples, not
                // the arc length.
                curveLength += dist;
                distanceList.Add(curveLength);

                tangentList.Add(this.GetVelocity(t, p0, p1, p2, p3));
                oldPos = newPos;
                d += sectionLength;

            }
            // Returns where the next step would fall, measured from the segment end: in the
            // example, 1.0 - 1.05 = -0.05 without stretch and 0 with stretch. The caller passes
            // this as rest to the next segment.
            return d - length;
        }

        /// <summary>
        /// Places one sample per consumed step length. Step lengths are measured along the arc and
        /// continue from the previous segment through rest.
        /// </summary>
        float DivideCurveIntoSteps(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, List<float> lengths, bool stretch = true, float rest = 0)
        {
            float length = this.GetLengthSimpsons(0f, 1f, p0, p1, p2, p3);

            // total is never increased, so the loop ends only when the lengths run out, when the
            // next length would pass the segment end, or when pointList grows past 250 entries.
            float total = 0f;
            Vector3 oldPos = p0;
            // Starts at minus the carried remainder, so the first length is measured from the
            // previous segment's last sample.
            float d = 0 - rest;
            while (lengths.Count > 0 && total < length)
            {
                d += lengths[0];

                // A length that would pass the segment end is undone and left in the list for the
                // next segment.
                if (d > length)
                {
                    d -= lengths[0];
                    break;
                }

                lengths.RemoveAt(0);

                float t = FindTValue(d, length, p0, p1, p2, p3);
                Vector3 newPos = DeCasteljausAlgorithm(t, p0, p1, p2, p3);
                pointList.Add(newPos);

                // Calculate distance
                dist = (newPos - oldPos).magnitude;
                curveLength += dist;
                distanceList.Add(curveLength);

                tangentList.Add(this.GetVelocity(t, p0, p1, p2, p3));
                oldPos = newPos;

                // The cap counts every sample in pointList, across all segments. It is checked
                // after each sample is added, so each later segment still adds one point before
                // stopping.
                if (pointList.Count > 250)
                    break;

            }
            // Returns the unsampled remainder of this segment. Example: a segment of length 2 with
            // steps of 0.8 gets samples at 0.8 and 1.6 and returns 0.4; the next segment starts at
            // d = -0.4 and places its first sample at 0.4, keeping the 0.8 spacing along the arc
            // across the join.
            return length - d;
        }


        /// <summary>
        /// Returns the unnormalized derivative: its direction is the tangent and its magnitude the
        /// speed. At t = 0 it is zero when the start handle sits on the node.
        /// </summary>
        public Vector3 GetVelocity(float t, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            return DeCasteljausAlgorithmDerivative(t, a, b, c, d);
        }
    }
}
