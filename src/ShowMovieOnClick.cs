/*
 * Clicking plays the named movie full screen on iPhone or Android only, with the set background
 * colour and scaling; any input cancels it.
 */
using UnityEngine;

public class ShowMovieOnClick : MonoBehaviour
{
	public string movieName;
	public Color backgroundColour = Color.white;
	public FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnClick()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			Handheld.PlayFullScreenMovie(movieName, backgroundColour,
	                                         FullScreenMovieControlMode.CancelOnInput, scalingMode);		
		}
		
	}
}
