/*
 * Fills two frosting colour slots in turn from clicked buttons and shows their CMYK mix in the
 * result texture.
 */
using UnityEngine;

public class FrostingManager : MonoBehaviour {
	
	private int frostingIndex = 0;
	
	public UITexture[] frostingColourTargets;
	public UITexture frostingResult;
	
	public Color sourceColour;

	public void OnFrostingClick(GameObject g)
	{
		Debug.Log("Frosting button clicked: " + NGUITools.GetHierarchy(g));
		sourceColour = g.GetComponentInChildren<UISprite>().color;
		
		UITexture destination = frostingColourTargets[frostingIndex];
		destination.color = sourceColour;
		// XOR with 1 flips between 0 and 1: the first click fills slot 0, the second slot 1, the
		// third slot 0 again.
		frostingIndex = frostingIndex ^ 1;
		
		frostingResult.color = RGBToCMYK.MixColoursAsCMYK(frostingColourTargets[0].color, frostingColourTargets[1].color);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
