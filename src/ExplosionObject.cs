/*
 * Serializable container of collider, rigidbody, mesh filter and renderer lists, editable in the
 * Inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ExplosionObject
{
	[SerializeField]
	public List<BoxCollider> boxes;

	[SerializeField]
	public List<Rigidbody> rigs;

	[SerializeField]
	public List<MeshFilter> mehFilters;

	[SerializeField]
	public List<MeshRenderer> renderers;
}
