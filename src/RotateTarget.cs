/*
 * Spins its object about its local z axis at speed degrees per second. The rate is scaled by frame
 * time so it doesn't depend on frame rate.
 */
using UnityEngine;

public class RotateTarget : MonoBehaviour {

	public float speed = 40.0f;
	
	void Update()
	{
		transform.Rotate(speed * Vector3.forward * Time.deltaTime);
	}
}
