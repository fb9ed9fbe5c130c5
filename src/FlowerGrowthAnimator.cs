/*
 * Steps a flower through three growth animations, one per Grow call, and can hold it at the first
 * frame of "Take 001" until then.
 */
using UnityEngine;

public class FlowerGrowthAnimator : MonoBehaviour {

	public int currentLevel = 0;
	public bool startAtZeroScale = false;
	
	// Use this for initialization
	void Start () {
		if (startAtZeroScale)
		{
			GetComponent<Animation>().Play("Take 001");
			GetComponent<Animation>()["Take 001"].time = 0;
			// Speed zero parks the clip at time 0, so the start pose stays shown.
			GetComponent<Animation>()["Take 001"].speed = 0;
		}
	}
	
	public void Grow()
	{
		currentLevel++;
		// Calls after the third still raise currentLevel but play nothing.
		if (currentLevel == 1)
		{
			GetComponent<Animation>().Play("FlowerGrowA");
		}
		else if (currentLevel == 2)
		{
			GetComponent<Animation>().Play("FlowerGrowB");
		}
		else if (currentLevel == 3)
		{
			GetComponent<Animation>().Play("FlowerGrowC");
		}
	}
}
