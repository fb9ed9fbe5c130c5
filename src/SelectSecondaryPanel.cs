/*
 * Clicking opens the chosen secondary panel and tells the painter whether that tool uses colour.
 */
using UnityEngine;

public class SelectSecondaryPanel : MonoBehaviour
{
	public SecondaryPanelManager.SecondarySelection selection;
	public bool usesColour = true;

	void OnClick()
	{
		SecondaryPanelManager.Instance.SetSecondarySelection(selection);
		FingerPainting.instance.usesColour = usesColour;
	}
}
