// Stand-in for Easy Button (Hedgehog Team on-screen button): raises On_ButtonUp when the host releases a named button.
using UnityEngine;

public class EasyButton : MonoBehaviour {
	public delegate void ButtonUpHandler(string buttonName);
	public static event ButtonUpHandler On_ButtonUp;

	public string buttonName;

	static EasyButton() { Host.Resetting += () => On_ButtonUp = null; }

	// Host: the user lifts a finger from the active button of that name; false when there is none.
	public static bool Release(string name) {
		foreach (EasyButton b in FindObjectsOfType<EasyButton>()) {
			if (b.buttonName != name || !b.isActiveAndEnabled) continue;
			if (On_ButtonUp != null) On_ButtonUp(name);
			return true;
		}
		return false;
	}
}
