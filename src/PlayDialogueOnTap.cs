/*
 * Plays a random dialogue clip when a simple tap picks this object.
 */
using UnityEngine;

public class PlayDialogueOnTap : MonoBehaviour
{
	public AudioClip[] dialogueClips;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnEnable()
	{
		// The handler is removed in OnDisable, so disabled objects get no taps.
		EasyTouch.On_SimpleTap += OnTap;
	}
	
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}
	
	protected virtual void OnTap( Gesture gesture )
	{
		// Taps that pick nothing or another object are ignored.
		if( !gesture.pickObject ) { return; }
		
		if( gesture.pickObject != this.gameObject)
		{
			return;
		}
		
		
		NGUITools.PlayDialogRandom(dialogueClips);
	}
}
