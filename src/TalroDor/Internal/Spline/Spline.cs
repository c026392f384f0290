using System;
using System.Collections.Generic;
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// A chain of cubic Bezier curves through its nodes, in the local space of its transform. The
	/// curves follow the nodes: moving a node re-measures the curves on both sides of it.
	/// </summary>
	public class Spline : MonoBehaviour
	{
		public List<SplineNode> nodes = new List<SplineNode>();

		/// <summary>
		/// Fired when nodes are added or removed, not when a node moves.
		/// </summary>
		public event EventHandler<ListChangedEventArgs<SplineNode>> NodeListChanged;

		[NonSerialized]
		List<CubicBezierCurve> builtCurves;

		/// <summary>
		/// One curve between each two nodes in a row. Built from the nodes on first use, so a copy
		/// made by Instantiate, or a spline that never woke, gets curves of its own nodes.
		/// </summary>
		public List<CubicBezierCurve> curves
		{
			get
			{
				if (builtCurves == null)
				{
					builtCurves = new List<CubicBezierCurve>();
					for (int i = 0; i < nodes.Count; i++)
					{
						nodes[i].Changed += OnNodeChanged;
						if (i > 0)
							builtCurves.Add(new CubicBezierCurve(nodes[i - 1], nodes[i]));
					}
				}
				return builtCurves;
			}
		}

		public float Length
		{
			get
			{
				float length = 0f;
				foreach (var curve in curves)
					length += curve.Length;
				return length;
			}
		}

		public List<CubicBezierCurve> GetCurves()
		{
			return curves;
		}

		public void AddNode(SplineNode node)
		{
			var list = curves;
			nodes.Add(node);
			node.Changed += OnNodeChanged;
			if (nodes.Count > 1)
				list.Add(new CubicBezierCurve(nodes[nodes.Count - 2], node));

			NodeListChanged?.Invoke(this, new ListChangedEventArgs<SplineNode>
			{
				type = ListChangeType.Add,
				newItems = new List<SplineNode> { node },
				insertIndex = nodes.Count - 1,
			});
		}

		/// <summary>
		/// The curves on both sides of the node give way to one curve between its neighbours.
		/// </summary>
		public void RemoveNode(SplineNode node)
		{
			int index = nodes.IndexOf(node);
			if (index < 0)
				return;

			var list = curves;
			node.Changed -= OnNodeChanged;
			nodes.RemoveAt(index);
			if (index < list.Count)
				list.RemoveAt(index);
			if (index > 0)
			{
				list.RemoveAt(index - 1);
				if (index < nodes.Count)
					list.Insert(index - 1, new CubicBezierCurve(nodes[index - 1], nodes[index]));
			}

			NodeListChanged?.Invoke(this, new ListChangedEventArgs<SplineNode>
			{
				type = ListChangeType.Remove,
				removedItems = new List<SplineNode> { node },
				removeIndex = index,
			});
		}

		/// <summary>
		/// The sample at a distance from the first node, clamped to the spline; null while the
		/// spline has fewer than two nodes and so no curve.
		/// </summary>
		public CurveSample GetSampleAtDistance(float d)
		{
			var list = curves;
			for (int i = 0; i < list.Count; i++)
			{
				if (d <= list[i].Length || i == list.Count - 1)
					return list[i].GetSampleAtDistance(d);
				d -= list[i].Length;
			}
			return null;
		}

		/// <summary>
		/// Gives this spline as many nodes as the other one, placed and shaped the same.
		/// </summary>
		public void CopySpline(Spline other)
		{
			while (nodes.Count > other.nodes.Count)
				RemoveNode(nodes[nodes.Count - 1]);
			while (nodes.Count < other.nodes.Count)
				AddNode(new SplineNode(Vector3.zero, Vector3.zero));

			for (int i = 0; i < nodes.Count; i++)
			{
				nodes[i].Position = other.nodes[i].Position;
				nodes[i].Direction = other.nodes[i].Direction;
				nodes[i].Up = other.nodes[i].Up;
				nodes[i].Scale = other.nodes[i].Scale;
				nodes[i].Roll = other.nodes[i].Roll;
			}
		}

		void OnNodeChanged(object sender, EventArgs e)
		{
			int index = nodes.IndexOf((SplineNode)sender);
			if (index > 0)
				builtCurves[index - 1].Refresh();
			if (index >= 0 && index < builtCurves.Count)
				builtCurves[index].Refresh();
		}
	}
}
