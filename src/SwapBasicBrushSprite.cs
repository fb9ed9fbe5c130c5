/*
 * On click, shows this tool's brush sprite through the assigned selector.
 */
using UnityEngine;

public class SwapBasicBrushSprite : MonoBehaviour 
{

	public StandardBrushSelector selector;
	public StandardBrushSelector.selectedTool tool;

	void OnClick()
	{
		selector.ActivateNewSprite (tool);
	}


}
