using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// The mesh a MeshBender bends, turned and scaled first; its x axis is the one laid along the
	/// spline. Each call gives a new source and leaves the mesh as it is.
	/// </summary>
	public class SourceMesh
	{
		public readonly Vector3[] vertices;
		public readonly Vector3[] normals;
		public readonly Vector2[] uv;
		public readonly int[] triangles;

		SourceMesh(Vector3[] vertices, Vector3[] normals, Vector2[] uv, int[] triangles)
		{
			this.vertices = vertices;
			this.normals = normals;
			this.uv = uv;
			this.triangles = triangles;
		}

		public static SourceMesh Build(Mesh mesh)
		{
			return new SourceMesh(mesh.vertices, mesh.normals, mesh.uv, mesh.triangles);
		}

		public SourceMesh Rotate(Quaternion rotation)
		{
			var newVertices = new Vector3[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
				newVertices[i] = rotation * vertices[i];
			var newNormals = new Vector3[normals.Length];
			for (int i = 0; i < normals.Length; i++)
				newNormals[i] = rotation * normals[i];
			return new SourceMesh(newVertices, newNormals, uv, triangles);
		}

		/// <summary>
		/// Normals take the inverse scale, so they stay square to the stretched faces; here times
		/// the three scales' product, which the normalising drops and which keeps a zero scale safe.
		/// </summary>
		public SourceMesh Scale(Vector3 scale)
		{
			var newVertices = new Vector3[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
				newVertices[i] = Vector3.Scale(vertices[i], scale);
			var newNormals = new Vector3[normals.Length];
			var normalScale = new Vector3(scale.y * scale.z, scale.x * scale.z, scale.x * scale.y);
			for (int i = 0; i < normals.Length; i++)
				newNormals[i] = Vector3.Scale(normals[i], normalScale).normalized;
			return new SourceMesh(newVertices, newNormals, uv, triangles);
		}

		/// <summary>
		/// The smallest x of the vertices: where the mesh begins along the spline.
		/// </summary>
		public float MinX
		{
			get
			{
				float min = float.PositiveInfinity;
				foreach (var v in vertices)
					min = Mathf.Min(min, v.x);
				return vertices.Length > 0 ? min : 0f;
			}
		}

		/// <summary>
		/// The extent of the vertices along x.
		/// </summary>
		public float Length
		{
			get
			{
				float max = float.NegativeInfinity;
				foreach (var v in vertices)
					max = Mathf.Max(max, v.x);
				return vertices.Length > 0 ? max - MinX : 0f;
			}
		}
	}
}
