// Stand-in for the path of DOTween's DOPath tweens (DG.Tweening.Plugins.Options; the plug-in is
// not available here; RollingWheel.cs imports the namespace): the waypoints from the target's
// position at start, Linear or Catmull-Rom through each waypoint, travelled at constant speed.
using System;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    internal sealed class PathOptions
    {
        readonly Vector3[] waypoints;
        readonly PathType type;
        readonly int resolution;
        Vector3[] points;
        // Curve parameter (segment index + fraction) and length travelled at each sample.
        float[] sampleParams, sampleLengths;

        internal PathOptions(Vector3[] waypoints, PathType type, int resolution)
        {
            this.waypoints = (Vector3[])(waypoints ?? new Vector3[0]).Clone();
            this.type = type;
            this.resolution = Math.Max(resolution, 1);
        }

        /// <summary>Builds the path from the start position through the waypoints, with its length table.</summary>
        internal void Setup(Vector3 start)
        {
            points = new Vector3[waypoints.Length + 1];
            points[0] = start;
            waypoints.CopyTo(points, 1);
            int segments = points.Length - 1;
            int perSegment = type == PathType.Linear ? 1 : resolution;
            int count = segments * perSegment + 1;
            sampleParams = new float[count];
            sampleLengths = new float[count];
            Vector3 previous = start;
            for (int i = 1; i < count; i++)
            {
                float u = (float)i / perSegment;
                Vector3 p = PointAt(u);
                sampleParams[i] = u;
                sampleLengths[i] = sampleLengths[i - 1] + (p - previous).magnitude;
                previous = p;
            }
        }

        /// <summary>The point at a fraction (0 to 1) of the path's length.</summary>
        internal Vector3 Evaluate(float percentage)
        {
            int last = sampleLengths.Length - 1;
            if (last == 0) return points[0];
            float total = sampleLengths[last];
            if (total <= 0f) return points[points.Length - 1];
            float distance = Mathf.Clamp01(percentage) * total;
            int i = 1;
            while (i < last && sampleLengths[i] < distance) i++;
            float span = sampleLengths[i] - sampleLengths[i - 1];
            float f = span > 0f ? (distance - sampleLengths[i - 1]) / span : 0f;
            return PointAt(Mathf.LerpUnclamped(sampleParams[i - 1], sampleParams[i], f));
        }

        Vector3 PointAt(float u)
        {
            int segments = points.Length - 1;
            int i = Math.Min((int)u, segments - 1);
            float t = u - i;
            Vector3 p1 = points[i], p2 = points[i + 1];
            if (type == PathType.Linear) return p1 + (p2 - p1) * t;
            Vector3 p0 = points[Math.Max(i - 1, 0)], p3 = points[Math.Min(i + 2, segments)];
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}
