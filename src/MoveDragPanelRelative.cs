using UnityEngine;

/// <summary>
/// Changes the position of the UIDragPanel the UIScrollBar is assigned to.
/// </summary>
public class MoveDragPanelRelative : MonoBehaviour {

	/// <summary>
	/// The UIScrollBar that will be affected at the end of the class.
	/// </summary>
	public UIScrollBar scrollBar;
	
	/// <summary>
	/// The UIDragPanel that will be affected at the end of the class.
	/// </summary>
	public UIScrollView draggablePanel;

	/// <summary>
	/// Detects whether button is still being pressed, so users don't need to continuously press and release.
	/// </summary>
	private bool mIsPressed = false;
	
	/// <summary>
	/// Detects if enough time (set by variable interval) has passed.
	/// </summary>
	private float mNextClick = 0f;
	
	/// <summary>
	/// Determines how fast the automated pressing works.
	/// </summary>
	public float interval = 0.25f;
	
	/// <summary>
	/// Determines what direction the scrolling will move. Positive values move right, negative values move left.
	/// </summary>
	public float delta = 0.1f;
	
	/// <summary>
	/// Determines whether arrow should be enabled
	/// </summary>
	public UISprite sprite;
	
	/// <summary>
	/// Called when the button is pressed.
	/// </summary>
	/// <param name="isPressed">
	/// A <see cref="System.Boolean"/> that detects whether the button is pressed or not.
	/// It's automatically passed by NGUI, so there's no need to manually pass a variable.
	/// </param>
	private void OnPress(bool isPressed)
	{
		mIsPressed = isPressed;
		
		//It automatically calibrates the first set of calls based on the interval variable, so there's no delay when pressing and holding the button.
		mNextClick = Time.realtimeSinceStartup + interval;
	}
	
	private void Start()
	{
		// Replaces any sprite set in the Inspector with the first UISprite found in children.
		sprite = GetComponentInChildren<UISprite>();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// The arrow shows only if the content scrolls horizontally and the bar is not at the end
		// it points toward; scrollValue runs from 0 to 1.
		if (delta > 0f)
			sprite.enabled =  draggablePanel.shouldMoveHorizontally && scrollBar.scrollValue < 1.0f;
		else
			sprite.enabled = draggablePanel.shouldMoveHorizontally && scrollBar.scrollValue > 0f;
		
		//If the object is being pressed, and enough time has passed, proceed to do call Move(), with designated delta
		if (mIsPressed && (Time.realtimeSinceStartup > mNextClick)) 
		{
			mNextClick = Time.realtimeSinceStartup + interval;
            Move();
		}
	}
	
	/// <summary>
	/// Scroll the scroll bar.
	/// </summary>
	private void Move()
	{
        // With delta 0.1 and interval 0.25, each step moves a tenth of the range, and ten steps
        // cover it.
        scrollBar.scrollValue += delta;
    }
}
