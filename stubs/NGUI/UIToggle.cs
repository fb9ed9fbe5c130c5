// Stand-in for NGUI's UIToggle: a checkbox or, in a group, a radio button; raises onChange (UIToggle.current set) when its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();	// the enabled toggles
	public static UIToggle current;

	public int group = 0;	// 0 is no group
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true;
	bool mStarted;

	static UIToggle() { Host.Resetting += () => { list.Clear(); current = null; }; }

	// Before Start the value is startsActive; Start applies it and raises onChange.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else Set(value); }
	}

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in list) if (t != null && t.group == group && t.value) return t;
		return null;
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	// A click flips a checkbox; in a group it only turns a toggle on (code may still turn one off).
	void OnClick()
	{
		if (!enabled || (group != 0 && value)) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (!mStarted) { mIsActive = state; startsActive = state; return; }
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in list.ToArray()) if (t != this && t != null && t.group == group) t.Set(false);
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}
