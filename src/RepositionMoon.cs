/*
 * On screens wider than 5:3, offsets the object by delta and removes itself.
 */
using UnityEngine;

public class RepositionMoon : MonoBehaviour {

	public Vector3 delta;

	void Start () {
		if( (float)Screen.width/(float)Screen.height > 1.6666666f)
		{
			transform.position += delta;
			Destroy(this);
		}
	}
}
