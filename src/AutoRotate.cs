/*
 * Turns the object by -1 degree about its z axis every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
	void Update()
	{
		transform.Rotate(Vector3.forward,-1);
	}
}
