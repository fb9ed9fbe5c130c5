/*
 * Tapping this object shakes it around its starting local position for one second, with the jitter
 * shrinking as the timer runs down.
 */
using UnityEngine;
using System.Collections;

public class ShakeOnTap : MonoBehaviour
{
	Vector3 startPos;
	private float shakeSize = 2.0f;
	private float shakeDuration = 1.0f;

	// Use this for initialization
	void Start()
	{
		startPos = transform.localPosition;
	}

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}

	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}

	IEnumerator Shake()
	{
		float shakeTimer = shakeDuration;
		while (shakeTimer > 0)
		{
			shakeTimer -= Time.deltaTime;

			// Random offsets of up to 2 are scaled by the time left, so with 0.5 seconds left each
			// axis moves at most 1 unit.
			transform.localPosition = startPos + new Vector3(Random.Range(-shakeSize, shakeSize), Random.Range(-shakeSize, shakeSize), Random.Range(-shakeSize, shakeSize)) * shakeTimer;
			yield return new WaitForEndOfFrame();
		}
	}
	
	void OnTap(Gesture g)
	{
		if (!g.pickObject)
			return;
		if (g.pickObject != gameObject)
			return;
		
		
		StartCoroutine("Shake");
	}
}
