/*
 * Runs a managed garbage collection and unloads unused assets every 30 seconds, counted by a
 * coroutine that ticks once per second.
 */
using UnityEngine;
using System.Collections;

public class GarbageCollector : MonoBehaviour {
	public static float timeToNextGarbage = 30;

	// Use this for initialization
	void Start () {
		StartCoroutine(CollectGarbage());
	}
	
	public static void ForceGarbageCollection()
	{
		// Cuts the wait to at most three ticks; a countdown already below three is left as it is.
		timeToNextGarbage = Mathf.Min(timeToNextGarbage, 3);
	}
	
	IEnumerator CollectGarbage()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);
			
			timeToNextGarbage--;
			
			if (timeToNextGarbage <= 0)
			{
				Debug.Log("Collecting garbage");
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
				timeToNextGarbage = 30;
			}
		}
	}
}
