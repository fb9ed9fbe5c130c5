/*
 * Clicking swaps the painter's brush sound clips for this button's set.
 */
using UnityEngine;

public class SetBrushClips : MonoBehaviour
{

	public AudioClip[] brushClips;


	void OnClick()
	{
		FingerPainting.instance.brushClips = brushClips;
	}
}
