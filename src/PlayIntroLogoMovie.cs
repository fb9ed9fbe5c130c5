/*
 * Plays the full-screen logo movie at start, on the iPhone player only.
 */
using UnityEngine;

public class PlayIntroLogoMovie : MonoBehaviour
{
	void Start ()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// White background, with playback controls hidden.
			Handheld.PlayFullScreenMovie("DL_Logo_2_Fade_Up_960x640.mov", Color.white, FullScreenMovieControlMode.Hidden);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
