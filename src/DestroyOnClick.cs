/*
 * On click, destroys this transform's grandparent object and everything beneath it.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour {
	void OnClick() {
		Destroy(transform.parent.parent.gameObject);
	}
}
