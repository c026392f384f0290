/*
 * On enable, clears earlier copies, then instantiates the prefab as a child at each spacing along
 * the spline and poses it from the sample there; DestroyAll removes every copy still placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// Lays copies of a prefab along its spline every spacing, each turned with the spline there,
	/// when enabled.
	/// </summary>
	[RequireComponent(typeof(Spline))]
	public class PrefabAlongSpline : MonoBehaviour
	{
		public GameObject prefab;
		public float spacing = 1f;

		[NonSerialized]
		readonly List<GameObject> placed = new List<GameObject>();

		void OnEnable()
		{
			DestroyAll();
			var spline = GetComponent<Spline>();
			// With no curve the spline's samples would be null, so nothing is placed.
			if (prefab == null || spacing <= 0f || spline.curves.Count == 0)
				return;

			float length = spline.Length;
			// Length 2.5 with spacing 1 places copies at 0, 1 and 2.
			for (float d = 0f; d <= length; d += spacing)
			{
				CurveSample sample = spline.GetSampleAtDistance(d);
				GameObject copy = UOUtility.Instantiate(prefab, transform);
				// Samples are in the spline's local space, which matches children of this
				// transform.
				copy.transform.localPosition = sample.location;
				copy.transform.localRotation = sample.Rotation;
				placed.Add(copy);
			}
		}

		public void DestroyAll()
		{
			foreach (var copy in placed)
			{
				// Copies already destroyed elsewhere are skipped.
				if (copy != null)
					UOUtility.Destroy(copy);
			}
			placed.Clear();
		}
	}
}
