using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// One point of a curve: where it lies, the way the curve runs there, its up vector, scale and
	/// roll, and its distance from the start of the curve.
	/// </summary>
	public class CurveSample
	{
		public readonly Vector3 location;
		public readonly Vector3 tangent;
		public readonly Vector3 up;
		public readonly Vector2 scale;
		public readonly float roll;
		public readonly float distance;

		public CurveSample(Vector3 location, Vector3 tangent, Vector3 up, Vector2 scale, float roll, float distance)
		{
			this.location = location;
			this.tangent = tangent;
			this.up = up;
			this.scale = scale;
			this.roll = roll;
			this.distance = distance;
		}

		/// <summary>
		/// Turns the z axis onto the tangent and the y axis towards up, then rolls around the
		/// tangent by roll degrees.
		/// </summary>
		public Quaternion Rotation
		{
			get { return Quaternion.LookRotation(tangent, up) * Quaternion.AngleAxis(roll, Vector3.forward); }
		}
	}
}
