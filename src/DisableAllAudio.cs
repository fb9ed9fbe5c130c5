/*
 * Mutes all audio at start, by zeroing the global listener volume, when running in the macOS
 * editor.
 */
using UnityEngine;

public class DisableAllAudio : MonoBehaviour {
	void Start() {
		if (Application.platform == RuntimePlatform.OSXEditor) {
			AudioListener.volume = 0;
		}
	}
}
