using UnityEngine;

/// <summary>
/// Owns the sliding secondary tool panels, keeping at most one open, and times how long each tool
/// is used.
/// </summary>
public class SecondaryPanelManager : MonoBehaviour {

	/// <summary>
	/// Values index secondaryPanels, so the array order must match; none is 99 so it never matches
	/// a slot.
	/// </summary>
	public enum SecondarySelection
	{
		colour,
		pattern,
		sticker,
		particle,
		basicBrushes,
		background,
		specialBrushes,
		eraser,
		shapes,
		camera,
		glue,
		messages,
		lettersnumbers,
		glitter,
		none = 99
	}

	public static SecondaryPanelManager Instance;
	
	public GameObject[] secondaryPanels;
	public Transform mainToolsParent;
	public AudioClip openSecondaryPanelClip;
	public AudioClip closeSecondaryPanelClip;

	public SecondarySelection currentActivePanel;

	private string toolToLog;
	private float startTime;

	/// <summary>
	/// Starts as none so the first selection plays no close animation.
	/// </summary>
	private int prevActivePanel = (int)SecondarySelection.none;
	
	#region initialization
	void Awake()
	{
		SecondaryPanelManager.Instance = this;
	}
	#endregion

	#region auto-selection
	/// <summary>
	/// Sets the auto-select index only on the panel that is currently active.
	/// </summary>
	public void SetAutoSelectionIndex(int index)
	{
		for (int i = 0; i < secondaryPanels.Length; i++)
		{
			if (i == (int)currentActivePanel) {
				secondaryPanels[i].GetComponent<AutoSelectTool>().autoSelectIndex = index;
			}
		}
	}
	#endregion

	public void SetSecondarySelection(SecondarySelection selection)
	{
		for (int i = 0; i < secondaryPanels.Length; i++)
		{
			//selecting the same panel twice in a row does nothing
			if ((int)selection == prevActivePanel) {
				return;
			}

			if (i == (int)selection) {
				secondaryPanels[i].GetComponent<TweenPosition>().PlayForward();
				NGUITools.PlaySound(openSecondaryPanelClip);
				currentActivePanel = selection;
				secondaryPanels[i].GetComponent<AutoSelectTool>().AutoSelect();
			} else if (i == prevActivePanel) {
				//If a panel was already active, then play the closing animation
				TweenPosition prevTween = secondaryPanels[prevActivePanel].GetComponent<TweenPosition>();
				prevTween.PlayReverse();
				NGUITools.PlaySound(closeSecondaryPanelClip);
			}
		}

		//then we record this as the last panel selected
		prevActivePanel = (int)selection;
	}

	/// <summary>
	/// Collapses any open panel while the user is painting.
	/// </summary>
	void Update() 
	{
		//close any open panel while painting
		if (FingerPainting.instance.paintingActive == true) {
			this.SetSecondarySelection(SecondarySelection.none);
		}
	}

	#region log time
	//used to log the time a player uses a tool
	public void NewToolTiming(string newTool)
	{
		//if there is a tool to log, log it
		if (toolToLog != string.Empty) {
			this.LogToolTime();
		}
		startTime = Time.realtimeSinceStartup;
		toolToLog = newTool;
	}

	private void LogToolTime()
	{
		float realTime = Time.realtimeSinceStartup - startTime;
		Analytics.ELVOFENAnalyticsTimedEvent(toolToLog, realTime);
		Debug.Log("Logging Analytics: " + toolToLog + " tool used for " + realTime.ToString() + " seconds");
	}

	private void OnEnable() {
		// Empty means nothing is being timed, so the first NewToolTiming logs nothing.
		toolToLog = string.Empty;
	}

	private void OnDisable() 
	{
		// Logs only when a tool is being timed.
		if (toolToLog != string.Empty) {
			this.LogToolTime();
		}
	}
	#endregion
}
