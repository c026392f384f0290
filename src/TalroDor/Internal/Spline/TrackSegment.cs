/*
 * Serializable data for one track segment: a list of meshes, each with its material, physics
 * material and its own translation, rotation and scale.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TalroDor.Internal.Spline
{
	[System.Serializable]
	public class TrackSegment
	{
		public List<TransformedMesh> transformedMeshes = new List<TransformedMesh>();
	}

	[System.Serializable]
	public class TransformedMesh
	{
		public Mesh mesh;
		public Material material;
		public PhysicMaterial physicMaterial;
		public Vector3 translation;
		public Vector3 rotation;
		public Vector3 scale = Vector3.one;

		public TransformedMesh()
		{
			scale = Vector3.one;
		}
	}
}
