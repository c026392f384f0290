/*
 * Creates or instantiates GameObjects under a parent with identity local position, rotation and
 * scale, and destroys objects in both play mode and the editor.
 */
using System;
using System.Linq;
using UnityEngine;


// Unity object utility. Some useful methods for common operations.
namespace TalroDor.Internal.Spline
{
	public static class UOUtility
	{
		public static GameObject Create(string name, GameObject parent, params Type[] components)
		{
			return new GameObject(name, components)
			{
				transform =
				{
					parent = parent.transform,
					localPosition = Vector3.zero,
					localScale = Vector3.one,
					localRotation = Quaternion.identity,
				}
			};
		}

		public static GameObject Instantiate(GameObject prefab, Transform parent)
		{
			GameObject go = GameObject.Instantiate(prefab, parent);
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			return go;
		}

		public static void Destroy(GameObject go)
		{
			// Destroy is deferred to the end of the frame and only allowed while playing; in the
			// editor the object is removed at once.
			if (Application.isPlaying)
				GameObject.Destroy(go);
			else
				GameObject.DestroyImmediate(go);
		}

		public static void Destroy(Component comp)
		{
			if (Application.isPlaying)
				GameObject.Destroy(comp);
			else
				GameObject.DestroyImmediate(comp);
		}

		public static void DestroyChildren(GameObject go)
		{
			// Children are copied into a list first, because DestroyImmediate detaches each child
			// while the loop is still walking the transform.
			foreach (Transform t in go.transform.Cast<Transform>().ToList())
				Destroy(t.gameObject);
		}
	}
}
