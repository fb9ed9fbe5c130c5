using UnityEngine;

//this script triggers all sounds relevant to volume each update tick so the volume and mute can be changed in realtime
//This script is directly BTN1 specific!!!!!!!!!!
public class SettingsScreenAudioVolume : MonoBehaviour {
	
	public UIToggle musicCheckbox;
	public UIToggle sfxCheckbox;
	
	/// <summary>
	/// Polled every frame so toggling a checkbox changes volume immediately.
	/// </summary>
	void Update () {
		//this code sorts out the volume settings in UI based on prefs
		
		//---SORT OUT SFX
		float finalValue;

		finalValue = (sfxCheckbox.value == true ? 1f : 0f);
		
		NGUITools.soundVolume = finalValue;

		
		//---SORT OUT MUSIC
		finalValue = (musicCheckbox.value == true ? 1f : 0f);
		finalValue *= SetAudioVolume.globalMusicVolumeModifier;
		
		AudioSource music = GameObject.Find("/Music").GetComponent<AudioSource>();
		music.volume = finalValue;
		
		//start the music playing if it isn't currently playing
		if (finalValue > 0 && music.isPlaying == false)
			music.Play();
	
	}
}
