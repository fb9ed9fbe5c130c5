// Stand-in for the app's customised NGUI UIKeyBinding: a key clicks the object, unless another panel's binding overrides it.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode = KeyCode.None;
	// Customised: set while another binding is in charge (KeyBindingOverride, the store); the key is then ignored.
	public bool acceptOverride = false;

	// The key's press delivers OnPress and OnClick as the event system would (not while its UI layer's input is off).
	void Update()
	{
		if (!acceptOverride && keyCode != KeyCode.None && Input.GetKeyDown(keyCode)) UICamera.HostClick(gameObject);
	}
}
