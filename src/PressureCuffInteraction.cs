/*
 * Each tap on the cuff, while no animation plays, pumps it through levels 1, 2 and 3 and then back
 * to 1; level 3 plays Pump3 and a deflate sound sequence.
 */
using UnityEngine;
using System.Collections;

public class PressureCuffInteraction : PlayDialogueOnTap
{
	private int pumpLevel = 0;
	public AudioClip[] pumpClips;

	protected override void OnTap(Gesture gesture)
	{
		if(!gesture.pickObject)
			return;
		
		if(gesture.pickObject != gameObject)
			return;

		if(!GetComponent<Animation>().isPlaying)
		{
			pumpLevel ++;

			if(pumpLevel > 3)
			{
				pumpLevel = 1;
			}

			if(pumpLevel < 3)
			{
				GetComponent<Animation>().Play("Pump" + pumpLevel);
				NGUITools.PlaySound(pumpClips[0]);
			}
			else
			{
				GetComponent<Animation>().Play("Pump3");
				StartCoroutine("DeflateSequence");
			}
		}
	}

	IEnumerator DeflateSequence()
	{
		NGUITools.PlaySound(pumpClips[0]);
		// Waits for the pump clip to finish before the deflate clip plays.
		yield return new WaitForSeconds(pumpClips[0].length);
		NGUITools.PlaySound(pumpClips[1]);
	}
}
