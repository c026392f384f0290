/*
 * Deactivates what enters its trigger: a whole level portion for its end marker, or else the
 * rigidbody's or the collider's object.
 */
using UnityEngine;
using TalroDor.DrawClimber;
using TalroDor.Internal;

public class DestroyerBase : AAMonoBehaviour
{

	private int PORTION_END_POSITION;

	void Start()
	{
		// NameToLayer gives -1 for an unknown layer, so then no portion ever matches.
		PORTION_END_POSITION = LayerMask.NameToLayer("PORTION_END_POSITION");
	}

	internal virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == PORTION_END_POSITION)
		{
			LevelPortion portion = other.GetComponentInParent<LevelPortion>();

			if (portion)
			{
				portion.gameObject.SetActive(false);
				return;
			}
		}

		if (other.attachedRigidbody)
		{
			other.attachedRigidbody.gameObject.SetActive(false);
		}
		else
		{
			other.gameObject.SetActive(false);
		}
	}
}
