/*
 * Drives one toolbar toggle button. When its UIToggle is the group's active toggle, it tells the
 * wheel selector to show its option set, and it swaps between the base and checked sprites. Start
 * clones the base sprite into a checked sprite whose name has "_0001s" removed. Start and the
 * first Update after each enable both apply the toggle's current value, so the visuals match it
 * before any change event.
 */
using UnityEngine;

public class ToolbarOption : MonoBehaviour
{
	public WheelSelectorRotate.WheelToolOptionSet optionSet = WheelSelectorRotate.WheelToolOptionSet.Colours;
	public WheelSelectorRotate wheelSelector;
	public UISprite baseSprite;
	public UISprite checkedSprite;

	private UIToggle toggle;
	private bool isInitialUpdate;

	void OnEnable()
	{
		isInitialUpdate = true;

		toggle = gameObject.GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, OnChange);
	}

	void OnDisable()
	{
		EventDelegate.Remove(toggle.onChange, OnChange);
	}


	void Update()
	{
		if (isInitialUpdate == true)
		{
			// Reapplies the toggle value once after each enable, because OnEnable only hooks the
			// change event.
			OnActivate(GetComponent<UIToggle>().value);
			isInitialUpdate = false;
		}
	}

	void OnClick()
	{
		Analytics.DMOAnalyticsGameAction("tools", name + "_select", string.Empty, string.Empty);
	}

    void OnChange()
	{
		// Only the group's active toggle counts as active, so a change on another member turns
		// this one off.
		if (UIToggle.GetActiveToggle(toggle.group) == toggle)
		{
			OnActivate(true);
		}
		else
		{
			OnActivate(false);
		}
	}

	public void OnActivate(bool isActive)
	{
		if (isActive == true)
		{
			// this will turn on appropriate group of custom widget sub groups, e.g. painting> crayons/paint brushes etc
			wheelSelector.OnToolOptionActivate(optionSet);
		}

		bool isChecked = isActive;
		if (baseSprite)
		{
			NGUITools.SetActive(baseSprite.gameObject, !isChecked);
		}

		if (checkedSprite)
		{
			NGUITools.SetActive(checkedSprite.gameObject, isChecked);
		}

		// force a refresh of the scroll panel
		NGUITools.FindInParents<UIPanel>(gameObject).Refresh();
	}

	void Start()
	{
		baseSprite = GetComponentInChildren<UISprite>();

		// create the checked versions
		GameObject check = NGUITools.AddChild(gameObject, baseSprite.gameObject);
		check.name = "checkedBackground";
		check.transform.localScale = baseSprite.transform.localScale;

		// replace the sprite name with checked version
        string fixedText = baseSprite.spriteName.Replace("_0001s", string.Empty);

		checkedSprite = check.GetComponent<UISprite>();
		checkedSprite.spriteName = fixedText;

        // update states
		NGUITools.SetActive(check, GetComponent<UIToggle>().value);
		OnActivate(GetComponent<UIToggle>().value);
	}
}
