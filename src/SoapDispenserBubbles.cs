/*
 * Tapping this object plays its soap bubble particles; play on awake is switched on at start.
 */
using UnityEngine;

public class SoapDispenserBubbles : PlayDialogueOnTap
{
	public ParticleSystem soapBubbles;
	
	void Start()
	{
		soapBubbles.playOnAwake = true;
	}

	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;
		if (gesture.pickObject != gameObject)
			return;

		soapBubbles.Play();
	}
}
