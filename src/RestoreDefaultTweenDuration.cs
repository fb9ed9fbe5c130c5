/*
 * Resets a position tween's duration to the stored default when called.
 */
using UnityEngine;

public class RestoreDefaultTweenDuration : MonoBehaviour 
{
	public float defaultDuration;
	public TweenPosition tween;
	
	
	public void ResetDuration()
	{
			tween.duration = defaultDuration;
	}
}
