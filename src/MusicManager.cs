using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Based on the flow of the game, vary the music being played.
/// </summary>
public class MusicManager : MonoBehaviour {

	public static MusicManager Instance;
	private AudioSource music;
	
	/// <summary>
	/// The audio clips to be stored for each music type
	/// </summary>
	public AudioClip[] categoryClips;
	public AudioClip titleMusic;
	
	public ColouringManager.ColourPaletteGroup activeProperty;
	
	private float fadeOutTime = 1.0f;
	private float fadeInTime  = 1.0f;
	public  float maxVolume  = 1.0f;
	
	private bool isTransitioning = false;
	
	public bool muteInEditor = false;
	
	// Called when the game is being loaded
	private void Awake()
	{
		// The last instance to wake becomes the static Instance.
		Instance = this;
		// Captured in Awake, before Start resets soundVolume, so music starts at the sound volume
		// in effect before this scene.
		maxVolume = NGUITools.soundVolume;
	}
	
	// Use this for initialization
	void Start () 
	{
		NGUITools.soundVolume = 1.0f;
		
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		music.clip = titleMusic;
		music.volume = maxVolume;
		music.Play();

		// Any saved value other than exactly 1 mutes the music.
		music.mute = (PlayerPrefs.GetFloat("musicVolume", 1.0f) != 1);	// mute, if that setting was turned off
		NGUITools.soundVolume = PlayerPrefs.GetFloat("soundVolume", 1.0f);
	}
	
	/// <summary>
	/// Called by the main application or option menu to change music. It takes in which category the game is in. Then, music is updated accordingly.
	/// </summary>
	/// <param name="category">
	/// A <see cref="ColouringManager.ColourPaletteGroup"/> selecting the clip from categoryClips.
	/// </param>
	public void PlayMusic(ColouringManager.ColourPaletteGroup category)
	{
		activeProperty = category; // Remember which category was the music played.
		Debug.Log ("Change the music to " + category);
		// Does nothing when the right clip is already playing steadily. A transition in progress
		// is restarted toward the new clip.
		if(music.clip != categoryClips[(int)category] || !music.isPlaying || isTransitioning)
		{
			if(isTransitioning)
				StopCoroutine("TransitionToNewMusic");
			StartCoroutine("TransitionToNewMusic", categoryClips[(int)category]);
		}
	}
	
	/// <summary>
	/// This function is used to toggle the audio on and off, called by options menu.
	/// </summary>
	public void ToggleMusic()
	{
		music.mute = !music.mute;
	}
	
	public void SetMusic()
	{
		float newValue = UIProgressBar.current.value;
		// Like the saved setting, only a slider value of exactly 1 unmutes.
		if (newValue == 1.0f)
			music.mute = false;

		else
			music.mute = true;
	}

	public void SetSFX()
	{
		float newValue = UIProgressBar.current.value;
		NGUITools.soundVolume = newValue;
	}

	/// <summary>
	/// This is called when fading in or out.
	/// </summary>
	/// <param name="newClip">
	/// A <see cref="AudioClip"/>, that's how transition between themes is coded.
	/// </param>
	private IEnumerator TransitionToNewMusic(AudioClip newClip)
	{
		isTransitioning = true;
		
		while(music.volume > 0.0f)
		{
			// With fadeOutTime 1, going from volume 1 to 0 takes about a second, whatever the
			// frame rate.
			music.volume -= Time.deltaTime / fadeOutTime;
			yield return new WaitForEndOfFrame();
		}
		
		// The clip is swapped only once the fade-out reaches silence.
		music.clip = newClip;
		music.Play();
		
		while(music.volume < maxVolume)
		{
			music.volume += Time.deltaTime / fadeInTime;
			yield return new WaitForEndOfFrame();
		}
		isTransitioning = false;
	}
}
