// Stand-in for NGUI's UIRoot: the UI's virtual height, and the root scale that maps it onto a camera of orthographic size 1.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// Fixed-size UI: activeHeight is manualHeight; 0 or less follows Screen.height (pixel perfect).
	public int manualHeight = 1366;

	public int activeHeight { get { return manualHeight > 0 ? manualHeight : Screen.height; } }

	void Awake() { Scale(); }
	void Update() { Scale(); }

	void Scale()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}
