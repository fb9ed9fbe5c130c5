// Stand-in for NGUI's UITweener: plays a tween once over its duration, forward or in reverse, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mAmountPerDelta = 1000f;
	float mDuration = 0f;
	float mFactor = 0f;

	// Signed change of the factor a second; a changed duration takes effect at once.
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	// Enabled while playing; a duration of 0 jumps to the end.
	void Update()
	{
		mFactor += amountPerDelta * Time.deltaTime;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Plays from the current factor in the given direction; the first step is taken at once, as NGUI does.
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	// Back to the start of the current direction (the end when reversed).
	public void ResetToBeginning()
	{
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}
