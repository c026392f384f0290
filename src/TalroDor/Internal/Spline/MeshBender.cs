using System;
using System.Collections.Generic;
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// Bends its source mesh along a spline: the source's x axis follows the spline from the start
	/// of the interval, and its y and z axes turn with the spline's samples. The bent mesh is in
	/// the spline's local space, so this object sits at the spline's origin.
	/// </summary>
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	public class MeshBender : MonoBehaviour
	{
		/// <summary>
		/// Once: one copy of the source, at its own length, or stretched to the interval's length
		/// when that is given.
		/// </summary>
		public enum FillingMode
		{
			Once
		}

		public SourceMesh Source { get; set; }
		public FillingMode Mode { get; set; }

		[NonSerialized]
		Mesh bentMesh;

		/// <summary>
		/// The bent mesh, which this object's MeshFilter shows. Made with the bender and rebuilt in
		/// place by each SetInterval.
		/// </summary>
		public Mesh result
		{
			get
			{
				if (bentMesh == null)
				{
					bentMesh = new Mesh { name = "bent mesh" };
					GetComponent<MeshFilter>().sharedMesh = bentMesh;
				}
				return bentMesh;
			}
		}

		/// <summary>
		/// Bends the source from intervalStart along the spline; a length of 0 keeps the source's
		/// own length. Parts past either end of the spline go straight on along its end tangent.
		/// </summary>
		public void SetInterval(Spline spline, float intervalStart, float intervalLength)
		{
			Mesh mesh = result;
			mesh.Clear();
			if (Source == null || spline.curves.Count == 0)
				return;

			float splineLength = spline.Length;
			float sourceStart = Source.MinX;
			float sourceLength = Source.Length;
			float stretch = intervalLength > 0f && sourceLength > 0f ? intervalLength / sourceLength : 1f;
			var samples = new Dictionary<float, CurveSample>();
			var vertices = new Vector3[Source.vertices.Length];
			var normals = new Vector3[Source.normals.Length];

			for (int i = 0; i < vertices.Length; i++)
			{
				Vector3 v = Source.vertices[i];
				float distance = intervalStart + (v.x - sourceStart) * stretch;
				if (!samples.TryGetValue(distance, out CurveSample sample))
				{
					sample = SampleAt(spline, splineLength, distance);
					samples.Add(distance, sample);
				}
				Quaternion rotation = sample.Rotation;
				// The source's z axis lies across the spline, on the side of the tangent's cross
				// with up: the sample rotation's -x.
				vertices[i] = sample.location + rotation * new Vector3(-v.z * sample.scale.x, v.y * sample.scale.y, 0f);
				if (i < normals.Length)
				{
					Vector3 n = Source.normals[i];
					normals[i] = rotation * new Vector3(-n.z, n.y, n.x);
				}
			}

			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = Source.uv;
			mesh.triangles = Source.triangles;
			if (normals.Length != vertices.Length)
				mesh.RecalculateNormals();
			mesh.RecalculateBounds();
		}

		static CurveSample SampleAt(Spline spline, float splineLength, float distance)
		{
			CurveSample sample = spline.GetSampleAtDistance(Mathf.Clamp(distance, 0f, splineLength));
			float beyond = distance < 0f ? distance : Mathf.Max(0f, distance - splineLength);
			if (beyond == 0f)
				return sample;
			return new CurveSample(sample.location + sample.tangent * beyond, sample.tangent, sample.up,
				sample.scale, sample.roll, sample.distance + beyond);
		}
	}
}
