/*
 * Shows the iOS text on the iPhone player and the Android text on every other platform.
 */
using UnityEngine;

public class PlatformVersionText : MonoBehaviour
{
	public string iosVersion;
	public string androidVersion;

	void OnEnable()
	{
		// This runs on every enable, not just once.
		GetComponent<UILabel>().text = Application.platform == RuntimePlatform.IPhonePlayer ? iosVersion : androidVersion;
	}
}
