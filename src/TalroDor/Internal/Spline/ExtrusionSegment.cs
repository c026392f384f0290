using System;
using System.Collections.Generic;
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// A tube along one curve: the shape is set across the curve every SampleSpacing, and the
	/// rings are joined into faces. The mesh goes to this object's MeshFilter and, if there is one,
	/// its MeshCollider.
	/// </summary>
	[RequireComponent(typeof(MeshFilter))]
	public class ExtrusionSegment : MonoBehaviour
	{
		/// <summary>
		/// A point of the shape, with the normal of the surface there and the u texture coordinate.
		/// </summary>
		[Serializable]
		public class Vertex
		{
			public Vector2 point;
			public Vector2 normal;
			public float uCoord;

			public Vertex(Vector2 point, Vector2 normal, float uCoord)
			{
				this.point = point;
				this.normal = normal;
				this.uCoord = uCoord;
			}
		}

		/// <summary>
		/// A closed shape, going clockwise as seen looking along the curve.
		/// </summary>
		public List<Vertex> ShapeVertices { get; set; }

		/// <summary>
		/// Curve length covered by the texture once along v.
		/// </summary>
		public float TextureScale { get; set; } = 1f;

		/// <summary>
		/// Curve length before this segment, so the texture runs on from the previous one.
		/// </summary>
		public float TextureOffset { get; set; }

		public float SampleSpacing { get; set; } = 0.1f;

		[NonSerialized]
		Mesh mesh;

		public void SetInterval(CubicBezierCurve curve)
		{
			if (mesh == null)
			{
				mesh = new Mesh { name = "extrusion" };
				GetComponent<MeshFilter>().sharedMesh = mesh;
			}
			mesh.Clear();

			int shapeCount = ShapeVertices.Count;
			// Rings no farther apart than SampleSpacing, two at least.
			int rings = Mathf.FloorToInt(curve.Length / SampleSpacing) + 2;
			var vertices = new Vector3[rings * shapeCount];
			var normals = new Vector3[vertices.Length];
			var uv = new Vector2[vertices.Length];
			var triangles = new List<int>();

			for (int r = 0; r < rings; r++)
			{
				float distance = curve.Length * r / (rings - 1);
				CurveSample sample = curve.GetSampleAtDistance(distance);
				Quaternion rotation = sample.Rotation;
				for (int j = 0; j < shapeCount; j++)
				{
					Vertex v = ShapeVertices[j];
					int index = r * shapeCount + j;
					vertices[index] = sample.location + rotation * new Vector3(v.point.x * sample.scale.x, v.point.y * sample.scale.y, 0f);
					normals[index] = rotation * new Vector3(v.normal.x, v.normal.y, 0f);
					uv[index] = new Vector2(v.uCoord, (TextureOffset + distance) / TextureScale);

					// Two triangles between this ring and the next, from this point to the next one
					// of the shape.
					if (r < rings - 1)
					{
						int next = r * shapeCount + (j + 1) % shapeCount;
						triangles.AddRange(new[] { index, index + shapeCount, next, next, index + shapeCount, next + shapeCount });
					}
				}
			}

			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();

			var meshCollider = GetComponent<MeshCollider>();
			if (meshCollider != null)
				meshCollider.sharedMesh = mesh;
		}
	}
}
