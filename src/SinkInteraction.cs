/*
 * Tapping the sink while it is off plays the on animation, sounds and water particles; a coroutine
 * then loops the water sound and turns everything off after about two seconds, using an extra
 * AudioSource added at start with the loop clip.
 */
using UnityEngine;
using System.Collections;

public class SinkInteraction : PlayDialogueOnTap
{

	private bool sinkRunningBool;
	public GameObject toolbenchObject;
	public ParticleSystem waterParticles;
	public AudioClip[] sinkOnClip;
	public AudioClip[] sinkOffClip;
	public AudioClip[] sinkSFXClip;
	
	private AudioSource audio;
	
	public AudioClip waterStart;
	public AudioClip waterStop;
	public AudioClip waterLoop;
	
	// Use this for initialization
	void Start ()
	{
		//create another audioSource on this object
		audio = gameObject.AddComponent<AudioSource>();
		audio.volume = NGUITools.soundVolume;
		audio.clip = waterLoop;
	}
	
	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;
		if (gesture.pickObject != gameObject)
			return;
		
		// Taps are ignored while sinkRunningBool is set; it clears at about 2.2 seconds, before
		// the audio and particle stops, so a later tap restarts the whole cycle.
		if (sinkRunningBool == false)
		{
			toolbenchObject.GetComponent<Animation>().Play("SinkOn");
			NGUITools.PlaySound(waterStart);
			sinkRunningBool = true;
			waterParticles.Play();
			NGUITools.PlayDialogRandom(sinkOnClip);
			// sinkSFXClip needs at least two clips: index 0 plays here and index 1 at switch-off.
			NGUITools.PlaySound(sinkSFXClip[0]);
			StopCoroutine("AutomatedSink");
			StartCoroutine("AutomatedSink");
		}
	}
	
	private IEnumerator AutomatedSink()
	{

		yield return new WaitForSeconds(0.2f);
		
		audio.Play();
		
		yield return new WaitForSeconds(2);
		
		toolbenchObject.GetComponent<Animation>().Play("SinkOff");
		NGUITools.PlaySound(waterStop);
		sinkRunningBool = false;
		NGUITools.PlayDialogRandom(sinkOffClip);
		NGUITools.PlaySound(sinkSFXClip[1]);
		
		yield return new WaitForSeconds(0.1f);
		
		audio.Stop();
		
		yield return new WaitForSeconds(0.5f);
		waterParticles.Stop();
	}
}
