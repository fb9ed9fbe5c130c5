/*
 * Each click advances to the next size button, wrapping around, and clicks it; from index 1 with
 * three buttons, the next is 2.
 */
using UnityEngine;

public class RotateBrushSize : MonoBehaviour 
{
	public GameObject[] sizeButtons;
	private int currentSizeIndex = 1;
	
	void OnClick () 
	{
		currentSizeIndex = ++currentSizeIndex % sizeButtons.Length; 
		sizeButtons[ currentSizeIndex ].SendMessage("OnClick");
	}
}
