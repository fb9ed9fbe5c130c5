/*
 * Each time it is enabled, resets the scroll view, then eases it linearly to targetScrollFraction
 * over scrollTime.
 */
using UnityEngine;
using System.Collections;

public class MainToolsPreRoll : MonoBehaviour
{
	public float targetScrollFraction = 0.3f;
	public float scrollTime = 0.5f;

	void OnEnable()
	{
		StartCoroutine(PreRoll());
	}

	IEnumerator PreRoll()
	{
		Debug.Log("PreRoll");
		UIScrollView scrollView = GetComponent<UIScrollView>();
		scrollView.ResetPosition();
		float accumulatedDeltaTime = 0;
		while (accumulatedDeltaTime < scrollTime)
		{
			float timeFraction = accumulatedDeltaTime/scrollTime;
			scrollView.SetDragAmount(targetScrollFraction*timeFraction, 0, false);
			accumulatedDeltaTime += Time.deltaTime;
			yield return null;
		}

		// Sets the exact target, since the loop stops short of fraction 1.
		scrollView.SetDragAmount(targetScrollFraction, 0, false);
	}
}
