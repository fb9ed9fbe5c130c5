using UnityEngine;

public class DestroyObjectExceptOnMac : MonoBehaviour {
	void Start() {
		// Kept only in a macOS standalone player; the editor does not count.
		if (Application.platform != RuntimePlatform.OSXPlayer) {
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
