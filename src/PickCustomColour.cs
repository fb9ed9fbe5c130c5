using UnityEngine;

/// <summary>
/// The colour swatch's add button: a click adds its colour to the swatch as a custom colour.
/// </summary>
public class PickCustomColour : MonoBehaviour
{
	public Color colour;

	void OnClick()
	{
		NGUITools.FindInParents<CreateColourSwatch>(gameObject).NewColour(colour, true);
	}
}
