/*
 * Shrinks the object as its x moves away from worldCenter, down to 0.7 scale at 0.3 units.
 */
using UnityEngine;

public class ResizeScrollItem : MonoBehaviour 
{
	private float worldCenter;
	
	void Update()
	{
		float xOffset = Mathf.Abs( transform.position.x - worldCenter);
		transform.localScale = Vector3.one - Vector3.one * Mathf.Clamp(xOffset,0f,0.3f);
	}
}
