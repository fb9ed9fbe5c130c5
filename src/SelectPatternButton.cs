using UnityEngine;

/// <summary>
/// Loads a pattern texture on demand and applies it or a brush texture to the current brush.
/// </summary>
public class SelectPatternButton : MonoBehaviour
{
	public bool overridePattern;
	private Texture2D pattern;
	public string patternName;
	
	public bool overrideBrush;
	public Texture2D brush;

	public FingerPainting.Brush toolValues;

	private bool isInitialUpdate;

	void OnClick()
	{
		// Drops other buttons' cached patterns so only this button keeps a loaded texture in
		// memory.
		foreach (SelectPatternButton patternButton in NGUITools.FindActive<SelectPatternButton>())
		{
			if (patternButton != this && patternButton.patternName != string.Empty)
			{
				patternButton.pattern = null;
			}
		}

		// Schedules a collection a second later to reclaim the released textures.
		GarbageCollector.timeToNextGarbage = 1.0f;

		if (pattern == null)
		{
			string localFilePath = Application.streamingAssetsPath + "/CS_Patterns/" + patternName + ".jpg"; 
			Debug.Log("Loading pattern: " + localFilePath);
			pattern = FingerPainting.LoadStreamedTextureViaWWWOrFile(localFilePath);
		}

		//When we are setting patterns, work on the currentActiveBrush
		//so when we switch we keep our settings for all brushes
		FingerPainting.Brush currentValue = FingerPainting.instance.currentActiveBrush;
			if (overridePattern == true)
			{
				currentValue.patternTexture = pattern;
				// White brush colour leaves the pattern's own colours untinted.
				currentValue.brushColour = Color.white;
			}
			if (overrideBrush == true)
			{
				currentValue.brushTextures = new Texture[] {brush};
			}
	}
	
	void OnEnable()
	{
		isInitialUpdate = true;
	}
	
	void Update()
	{
		//This details how to ensure that the toggle is enabled if the right pattern is selected when the UI is loaded.
		if (isInitialUpdate == true)
		{
			FingerPainting.Brush currentValue = FingerPainting.instance.currentActiveBrush;
			UIToggle toggle = GetComponent<UIToggle>();
			if (overridePattern == true)
			{
				toggle.value = (currentValue.patternTexture == pattern);
			}
			if (overrideBrush == true)
			{
				// When both overrides are on, the brush check decides the toggle value.
				toggle.value = (currentValue.brushTextures[0] == brush);
			}
			isInitialUpdate = false;
		}
	}
}
