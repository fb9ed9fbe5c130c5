using UnityEngine;


//this script assigns the correct volume to UI sounds, and optionally plays them. 
//No specific knowledge or variable loading should be necessary for the programmer on screen load.
//However, when a radio or button changes state, then changing instance.soundVolume in
//NGUITools will cause the correct volume to be given for UI sounds.


//NOTE: THIS SCRIPT HAS BEEN SUPERCEDED BY GLOBAL SOUND CONTROL!! 

public class SetAudioSFXVolume : MonoBehaviour
{

	/// <summary>
	/// Plays only when sound volume is above zero, so muted effects stay silent.
	/// </summary>
	public bool playOnAwake = false;

	// Use this for initialization
	void Awake ()
	{
		//This statement assigns the appropriate sfx volume to each sound when the component awakes
		GetComponent<AudioSource>().volume = NGUITools.soundVolume;
		//a correctly set volume is required for the following play statement to work
		
		//if the sound volume is greater than 0 and this component is set to play on awake, play the sound
		if (GetComponent<AudioSource>().volume > 0 && playOnAwake == true)
			GetComponent<AudioSource>().Play();

	}
}
