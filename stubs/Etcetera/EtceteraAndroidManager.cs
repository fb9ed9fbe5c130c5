// Stand-in for the Etcetera Android plug-in's event manager: the static events its replies arrive through.
using System;
using UnityEngine;

public class EtceteraAndroidManager : MonoBehaviour
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action<string> albumChooserSucceededEvent;

	// A new app start (Host.Reset) has no listeners left from the old scene.
	static EtceteraAndroidManager() { Host.Resetting += () => { alertButtonClickedEvent = null; albumChooserSucceededEvent = null; }; }

	// Only the declaring class can raise its events, so EtceteraAndroid calls these.
	internal static void AlertButtonClicked(string button) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(button); }
	internal static void AlbumChooserSucceeded(string path) { if (albumChooserSucceededEvent != null) albumChooserSucceededEvent(path); }
}
