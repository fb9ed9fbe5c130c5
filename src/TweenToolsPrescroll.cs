/*
 * When enabled, waits delay seconds, then moves the parent scroll view 10 units left per frame and
 * then back right until its progress counter returns to zero.
 */
using UnityEngine;
using System.Collections;

public class TweenToolsPrescroll : MonoBehaviour
{
	bool isInitialUpdate = true;
	public float halfScrollTime = 1f;
	public float delay =0.5f;
	public float scrollDist = 400f;

	void OnEnable()
	{
		isInitialUpdate = true;

		StartCoroutine("IntroScroll");
	}

	IEnumerator IntroScroll()
	{
		yield return new WaitForSeconds(delay);

		UIScrollView scrollPanel = transform.parent.gameObject.GetComponent<UIScrollView>();

		float scrollAmount = 0;

		while (scrollAmount < scrollDist)
		{
			// Progress grows by scrollDist per second, so each half lasts about one second.
			scrollAmount += Time.deltaTime * scrollDist;

			scrollPanel.MoveRelative(new Vector3(-10,0,0));
			
			yield return new WaitForEndOfFrame();

		}


		while (scrollAmount > 0)
		{
				scrollAmount -= Time.deltaTime * scrollDist;
				
				scrollPanel.MoveRelative(new Vector3(10,0,0));

				yield return new WaitForEndOfFrame();

		}

	}

}
