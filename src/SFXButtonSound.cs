/*
 * Sets the global sound volume to full or mute from the toggle, then plays the clip.
 */
using UnityEngine;

public class SFXButtonSound : MonoBehaviour 
{
	public AudioClip clip;
	
	void OnClick () 
	{
		float newSFXVolume = GetComponent<UIToggle>().value ? 1f : 0f;
        NGUITools.soundVolume = newSFXVolume;
		NGUITools.PlaySound( clip );
	}
}
