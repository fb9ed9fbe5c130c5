/*
 * Starts tool timing for toolName on the secondary panel manager when clicked.
 */
using UnityEngine;

public class LogToolTime : MonoBehaviour 
{
	
	public string toolName;
	
	void OnClick()
	{
		SecondaryPanelManager.Instance.NewToolTiming(toolName);
	}
	
}
