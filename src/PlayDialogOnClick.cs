/*
 * Plays a random dialog clip on click, capped by an optional play limit.
 */
using UnityEngine;

public class PlayDialogOnClick : MonoBehaviour
{
	public AudioClip[] dialogClips;
	public int playLimit = -1;
	private int playCount;
	
	void OnClick()
	{
		// A negative limit means unlimited; with a limit of 2, only the first two clicks play.
		if( playLimit < 0 || playCount < playLimit)
		{
			NGUITools.PlayDialogRandom(dialogClips);
			playCount++;
		}
	}
}
