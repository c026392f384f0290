/*
 * Rotates about an axis at a set speed, one step per ONFixedUpdate call, between Go and Stop
 * calls.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour
{
	public float rotSpeed;
	public Vector3 axis;
	public bool rot;

	public bool randomizeDirection = false;

	private void OnEnable()
	{
		// Half the time, flips the current sign, and each enable may flip it again.
		if (randomizeDirection && Random.Range(0,2) == 0)
			rotSpeed *= -1;
	}

	public void Go()
	{
		rot = true;
	}

	public void Stop()
	{
		rot = false;
	}


	public void SetSpeed(float aSpeed)
	{
		rotSpeed = aSpeed;
	}

	public void ONFixedUpdate(bool b)
	{
		if (rot)
			transform.Rotate(axis * rotSpeed * Time.deltaTime);
	}
}
