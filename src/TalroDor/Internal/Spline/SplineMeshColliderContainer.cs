/*
 * Exposes four settings of the referenced MeshCollider as pass-through properties; each get and
 * set goes straight to meshCollider, so it must be assigned before any of them is used.
 */
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	public class SplineMeshColliderContainer : MonoBehaviour
	{
		public int id;
		public MeshCollider meshCollider;

		public Mesh sharedMesh
		{
			get { return meshCollider.sharedMesh; }
			set { meshCollider.sharedMesh = value; }
		}

		public bool convex
		{
			get { return meshCollider.convex; }
			set { meshCollider.convex = value; }
		}

		public bool isTrigger
		{
			get { return meshCollider.isTrigger; }
			set { meshCollider.isTrigger = value; }
		}

		public PhysicMaterial sharedMaterial
		{
			get { return meshCollider.sharedMaterial; }
			set { meshCollider.sharedMaterial = value; }
		}
	}
}
