using TalroDor.Internal;
using UnityEngine;

public class DisableIfAndroid : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		// Deactivates the object as soon as it awakes.
		gameObject.SetActive(false);
	}
}
