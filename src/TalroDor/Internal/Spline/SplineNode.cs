/*
 * Serializable spline control point with position, direction, up, scale and roll; each setter
 * stores the value and raises Changed only when the new value differs, so listeners hear only of
 * real edits.
 */
using System;
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	[Serializable]
	public class SplineNode
	{
		/// <summary>
		/// Fired when a property on the node is changed
		/// </summary>
		[HideInInspector]
		public event EventHandler Changed;

		[SerializeField] Vector3 position;
		[SerializeField] Vector3 direction;

		/// <summary>
		/// Defaults are world up and a scale of one, since the constructor sets neither.
		/// </summary>
		[SerializeField] Vector3 up = Vector3.up;
		[SerializeField] Vector2 scale = Vector2.one;
		[SerializeField] float roll;

		public Vector3 Position
		{
			get { return position; }
			set
			{
				// Equals compares the components exactly, unlike Unity's approximate ==, so even a
				// tiny shift counts as a change and fires the event.
				if (!position.Equals(value))
				{
					position.x = value.x;
					position.y = value.y;
					position.z = value.z;

					if (Changed != null)
						Changed(this, EventArgs.Empty);
				}
			}
		}

		public Vector3 Direction
		{
			get { return direction; }
			set
			{
				if (!direction.Equals(value))
				{
					direction.x = value.x;
					direction.y = value.y;
					direction.z = value.z;

					if (Changed != null)
						Changed(this, EventArgs.Empty);
				}
			}
		}

		public Vector3 Up
		{
			get { return up; }
			set
			{
				if (!up.Equals(value))
				{
					up.x = value.x;
					up.y = value.y;
					up.z = value.z;

					if (Changed != null)
						Changed(this, EventArgs.Empty);
				}
			}
		}


		public Vector2 Scale
		{
			get { return scale; }
			set
			{
				if (!scale.Equals(value))
				{
					scale.x = value.x;
					scale.y = value.y;

					if (Changed != null)
						Changed(this, EventArgs.Empty);
				}
			}
		}


		public float Roll
		{
			get { return roll; }
			set
			{
				if (roll != value)
				{
					roll = value;
					if (Changed != null)
						Changed(this, EventArgs.Empty);
				}
			}
		}

		public SplineNode(Vector3 position, Vector3 direction)
		{
			// Goes through the setters, but no handler can be attached yet, so no event is raised
			// here.
			Position = position;
			Direction = direction;
		}
	}
}
