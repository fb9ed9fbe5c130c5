/*
 * Clicking reports this transform to StylusInput as the current tool, or as the current magic tool
 * when isMagicBrush is set.
 */
using UnityEngine;

public class StylusToolSelection : MonoBehaviour 
{

	public bool isMagicBrush = false;

	private void OnClick()
	{
		if(StylusInput.Instance != null)
		{
			if(!isMagicBrush)
			{
				StylusInput.Instance.SetCurrentTool(transform);
			}
			else
			{
				StylusInput.Instance.SetCurrentMagicTool(transform);
			}
		}
	}
}
