using UnityEngine;

//this script assigns the correct volume to all sounds, taken from the prefs
public class SetAudioVolume : MonoBehaviour {
	/// <summary>
	/// Music never plays louder than 0.355, even when fully enabled.
	/// </summary>
	public const float globalMusicVolumeModifier = 0.355f;
	
	void OnEnable () {
		UpdateAudioVolume();
	}
	
	private void UpdateAudioVolume() {
		//should be executed when a radio button is 'chosen' in the settings menu
	
		//this code takes the SFX var value and writes is to the specific UI sound var which any
		//UI feedback sounds should work off of
		float finalValue = PlayerPrefs.GetFloat("soundVolume", 1f);
		finalValue = Mathf.Clamp(finalValue, 0f, 1f);
		NGUITools.soundVolume = finalValue;
		
		
		//this code sorts out the music volume
		finalValue = PlayerPrefs.GetFloat("musicVolume", 1f);
		finalValue = Mathf.Clamp(finalValue, 0f, 1f);
		
		// Expects a root object named Music with an AudioSource.
		AudioSource music = GameObject.Find("/Music").GetComponent<AudioSource>();
		music.volume = finalValue * globalMusicVolumeModifier;

	}
	
	public void CheckAndChangeMusic()
	{
		AudioSource music = GameObject.Find("/Music").GetComponent<AudioSource>();
	}
	
}
