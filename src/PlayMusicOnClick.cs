/*
 * On click, asks the shared music manager to play the inspector-assigned palette group's music.
 */
using UnityEngine;

public class PlayMusicOnClick : MonoBehaviour
{
	public ColouringManager.ColourPaletteGroup group;
	
	
	void OnClick()
	{
		MusicManager.Instance.PlayMusic(group);
	}
}
