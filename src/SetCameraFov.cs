using UnityEngine;

/// <summary>
/// Narrows the field of view to a tiny angle at start, so the camera shows only a sliver of the
/// scene.
/// </summary>
public class SetCameraFov : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Camera>().fieldOfView = 0.02f;
	}
}
