using UnityEngine;
using System.Collections;

/// <summary>
/// This script controls the logic for the splash screen of the app.
/// </summary>
public class SplashScreenScript : MonoBehaviour
{
	#region Audio and Video Clips Variable Declarations

	public AudioClip		mickeyMouseClubhouseClip;

	#endregion

	// variable declarations
	private bool	isAudioDone;

	#region MonoBehaviour Events

	// Use this for initialization
	IEnumerator Start ()
	{

		StartCoroutine("PlayAudio");

		// Blocks until the colouring system reports it has started; the flag resets below only run
		// after that point.
		while(!ColouringManager.isStarted)
				yield return null;

		PlayerPrefs.SetInt("TalkedToLambie", 0);
		PlayerPrefs.SetInt("TalkedToMarvin", 0);
		PlayerPrefs.SetInt("FoundSqueaker", 0);
		
		// In the editor the menu switch skips waiting for the intro clip, so testing is faster.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
		{
			while(!isAudioDone)
				yield return null;
		}

		GetComponent<NGUISwitchMenu> ().ExecuteSwitchMenu ();
		// Delayed by one second so the menu switch can begin first.
		Destroy(gameObject, 1.0f);

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	#endregion



	#region Slideshow Logic

	private IEnumerator PlayAudio()
	{
		NGUITools.PlayDialog (mickeyMouseClubhouseClip);
		
		// Waits the clip's full length, so isAudioDone stays false until playback time has
		// elapsed.
		yield return new WaitForSeconds(mickeyMouseClubhouseClip.length);
		
		isAudioDone = true;
	}

	#endregion

}
