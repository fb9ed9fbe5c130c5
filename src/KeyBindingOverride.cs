using UnityEngine;

/// <summary>
/// Both subclasses of Widgets (anything on a panel) and the panels themselves have the capability to accept keyboard inputs.
/// However, there are often conflicts between elements, when buttons are pressed multiple times.
/// When many UIKeyBindings get active, they take turn to break. The system is designed for the normal gameflow, but not here.
/// This class tries is a work around, where only one UIKeyBinding on screen at once.
/// </summary>
public class KeyBindingOverride : MonoBehaviour 
{
	/// <summary>
	/// When this panel is shown, disable all other UIKeyBindings on screen
	/// </summary>
	private void OnEnable()
	{
		// Only active bindings are found, so ones on inactive objects keep whatever flag they had.
		UIKeyBinding[] uiKeyBindings = NGUITools.FindActive<UIKeyBinding>();
		// Every other binding is flagged; this object's own binding is left as is and stays the
		// one in charge.
		foreach (UIKeyBinding uiKB in uiKeyBindings) if (uiKB != gameObject.GetComponent<UIKeyBinding>()) uiKB.acceptOverride = true;
	}
	
	/// <summary>
	/// When this panel is closed, enable all UIKeyBindings on screen. Indicates the end of the panel session.
	/// </summary>
	private void OnDisable()
	{
		UIKeyBinding[] uiKeyBindings = NGUITools.FindActive<UIKeyBinding>();
		// Clears the flag on all active bindings, including this one.
		foreach (UIKeyBinding uiKB in uiKeyBindings) uiKB.acceptOverride = false;
	}

}
