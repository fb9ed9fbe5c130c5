using UnityEngine;

/// <summary>
/// Sits on a secondary tool panel and, when the panel opens, selects again the button that
/// SaveAutoSelection last remembered for it (the first button until one is remembered), unless
/// that button is locked.
/// </summary>
public class AutoSelectTool : MonoBehaviour
{
	public int autoSelectIndex = 0;

	public void AutoSelect()
	{
		// The index is the one SaveAutoSelection counts: the button's, or its parent's for sub-children.
		foreach (SaveAutoSelection button in GetComponentsInChildren<SaveAutoSelection>())
		{
			Transform slot = button.isSubChild ? button.transform.parent : button.transform;
			if (slot.GetSiblingIndex() == autoSelectIndex)
			{
				// A locked slot stays unselected: its lock takes the user's clicks, and the current brush stays.
				ToolUnlockControl unlock = slot.GetComponent<ToolUnlockControl>();
				if (unlock && unlock.CheckLocked()) {
					return;
				}
				UIToggle toggle = button.GetComponent<UIToggle>();
				if (toggle) {
					toggle.value = true;
				}
				button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}
