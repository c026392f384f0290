using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// Rounds the spline through its nodes by setting each node's direction from its neighbours.
	/// </summary>
	[RequireComponent(typeof(Spline))]
	public class SplineSmoother : MonoBehaviour
	{
		/// <summary>
		/// Length of a node's handle as a share of the mean of the two steps around it: 0 gives
		/// sharp corners; a third makes the spline a Catmull-Rom curve through the nodes.
		/// </summary>
		[Range(0, 1f)]
		public float curvature = 0.3f;

		/// <summary>
		/// A middle node's handle runs parallel to the line from its previous to its next node; an
		/// end node's handle points along its only step.
		/// </summary>
		public void SmoothAll()
		{
			var nodes = GetComponent<Spline>().nodes;
			for (int i = 0; i < nodes.Count; i++)
			{
				Vector3 position = nodes[i].Position;
				Vector3 previous = i > 0 ? nodes[i - 1].Position : position;
				Vector3 next = i < nodes.Count - 1 ? nodes[i + 1].Position : position;
				// Mean of the two steps; at an end, the one step there is.
				Vector3 step = i > 0 && i < nodes.Count - 1 ? (next - previous) * 0.5f : next - previous;
				nodes[i].Direction = position + step * curvature;
			}
		}
	}
}
