using UnityEngine;

public class DestroyCameraIfNotAvailable : MonoBehaviour {
	void Awake() {
		// No webcam on this device, so the object is removed before Start can run.
		if (WebCamTexture.devices.Length == 0) {
			DestroyImmediate(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
