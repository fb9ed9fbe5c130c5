/*
 * After the target updates each frame, mirrors its z rotation, so this gear turns the opposite way
 * while keeping x and y.
 */
using UnityEngine;

public class RotateGearOpposite : MonoBehaviour 
{
	public Transform target;

	void LateUpdate () 
	{
		Vector3 originalRotation = target.eulerAngles;
		Vector3 newRotation = new Vector3(originalRotation.x, originalRotation.y, -originalRotation.z ); 
		transform.rotation = Quaternion.Euler( newRotation );
	}
}
