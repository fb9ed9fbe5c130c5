// Stand-in for NGUI's UIProgressBar: a value in 0..1 that raises onChange, with UIProgressBar.current set, when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}
