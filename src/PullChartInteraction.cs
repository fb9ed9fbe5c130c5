/*
 * Toggles a chart open or closed when its own object is tapped, playing the animation, a random
 * dialogue clip and a sound effect.
 */
using UnityEngine;

public class PullChartInteraction : PlayDialogueOnTap 
{
	public AudioClip[] openChartClip;
	public AudioClip[] closeChartClip;
	public AudioClip[] chartSFXClip;

	private bool chartOpenBool = true;


	protected override void OnTap (Gesture gesture) 
	{
		if(!gesture.pickObject){ return;}
		
		if( gesture.pickObject != gameObject){ return;}

		// The flag starts true, so the first tap takes the else branch and plays ChartOpen;
		// chartSFXClip needs two entries.
		if(!chartOpenBool)
		{
			GetComponent<Animation>().Play("ChartClose");
			chartOpenBool = true;
			
			NGUITools.PlayDialogRandom( openChartClip );
			NGUITools.PlaySound(chartSFXClip[0]);
		}
		else
		{
			GetComponent<Animation>().Play("ChartOpen");
			chartOpenBool  = false;
			
			NGUITools.PlayDialogRandom( closeChartClip );
			NGUITools.PlaySound(chartSFXClip[1]);
		}
		
	}
}
