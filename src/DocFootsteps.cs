/*
 * Plays a randomly chosen clip from footstepClips each time PlayFootstep is called.
 */
using UnityEngine;

public class DocFootsteps : MonoBehaviour
{
	public AudioClip[] footstepClips;
	
	public void PlayFootstep()
	{
		NGUITools.PlaySoundRandom(footstepClips);
	}
}
