using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// The cubic Bezier curve between two nodes. It leaves n1 towards n1's direction point and
	/// reaches n2 from the mirror of n2's direction point, so two curves meeting at a node share
	/// its tangent. Up, scale and roll go linearly from n1 to n2.
	/// </summary>
	public class CubicBezierCurve
	{
		/// <summary>
		/// The curve is measured on this many straight steps; a distance is turned into a curve
		/// time through that table.
		/// </summary>
		const int STEP_COUNT = 30;

		readonly SplineNode n1, n2;
		readonly float[] distances = new float[STEP_COUNT + 1];
		Vector3 p0, p1, p2, p3;

		public float Length { get; private set; }

		public CubicBezierCurve(SplineNode n1, SplineNode n2)
		{
			this.n1 = n1;
			this.n2 = n2;
			Refresh();
		}

		/// <summary>
		/// Takes the nodes' positions and directions again and measures the curve anew; the spline
		/// calls it when one of the two nodes has changed.
		/// </summary>
		public void Refresh()
		{
			p0 = n1.Position;
			p1 = n1.Direction;
			p2 = 2f * n2.Position - n2.Direction;
			p3 = n2.Position;

			Vector3 previous = p0;
			distances[0] = 0f;
			for (int i = 1; i <= STEP_COUNT; i++)
			{
				Vector3 point = GetLocation((float)i / STEP_COUNT);
				distances[i] = distances[i - 1] + (point - previous).magnitude;
				previous = point;
			}
			Length = distances[STEP_COUNT];
		}

		/// <summary>
		/// The sample at a distance from n1 along the curve, clamped to the curve.
		/// </summary>
		public CurveSample GetSampleAtDistance(float d)
		{
			d = Mathf.Clamp(d, 0f, Length);
			int i = 0;
			while (i < STEP_COUNT - 1 && distances[i + 1] < d)
				i++;
			float step = distances[i + 1] - distances[i];
			float share = step > 0f ? (d - distances[i]) / step : 0f;
			float t = (i + share) / STEP_COUNT;

			return new CurveSample(
				GetLocation(t),
				GetTangent(t),
				Vector3.Lerp(n1.Up, n2.Up, t),
				Vector2.Lerp(n1.Scale, n2.Scale, t),
				Mathf.Lerp(n1.Roll, n2.Roll, t),
				d);
		}

		Vector3 GetLocation(float t)
		{
			float u = 1f - t;
			return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
		}

		/// <summary>
		/// Where a handle sits on its node the derivative vanishes at that end; the chord between
		/// the nodes then gives the way.
		/// </summary>
		Vector3 GetTangent(float t)
		{
			float u = 1f - t;
			Vector3 derivative = 3f * u * u * (p1 - p0) + 6f * u * t * (p2 - p1) + 3f * t * t * (p3 - p2);
			if (derivative.sqrMagnitude < 1e-12f)
				derivative = p3 - p0;
			if (derivative.sqrMagnitude < 1e-12f)
				derivative = Vector3.forward;
			return derivative.normalized;
		}
	}
}
