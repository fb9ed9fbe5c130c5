/*
 * While pressed, resends OnClick to this object every interval seconds of real time, starting one
 * interval after the press.
 */
using UnityEngine;

public class RepeatButton : MonoBehaviour
{
	public float interval = 0.25f;
	private bool mIsPressed;
	private float mNextClick;
	
	void OnPress (bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + interval;
	}
	
	void Update ()
	{
		if (mIsPressed && Time.realtimeSinceStartup > mNextClick)
		{
			mNextClick = Time.realtimeSinceStartup + interval;
			SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
