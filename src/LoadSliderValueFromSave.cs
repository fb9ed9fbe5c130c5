/*
 * Binds a two-state UISlider to a PlayerPrefs float, defaulting to 1, and shows OFF or ON text,
 * colour and label placement.
 */
using UnityEngine;

public class LoadSliderValueFromSave : MonoBehaviour 
{
	public string 	playerPrefName;
	public UILabel	statusLabel;
	public Color[]	statusColours;
	
	private string[] statusStrings = new string[2] {"OFF", "ON"};

	// Use this for initialization
	void OnEnable () 
	{
		GetComponent<UISlider>().value = PlayerPrefs.GetFloat(playerPrefName, 1.0f);
		ChangeValue();
	}
	
	public void SetValue()
	{
		PlayerPrefs.SetFloat(playerPrefName, GetComponent<UISlider>().value);
		ChangeValue();
	}
	
	private void ChangeValue()
	{
		// Truncation means only exactly 1.0 shows ON, e.g. 0.9 becomes 0 and OFF; statusColours
		// needs two entries.
		int val = (int) GetComponent<UISlider>().value;
		
		statusLabel.text = statusStrings[val];
		GetComponent<UISprite>().color = statusColours[val];
		
		// Moved to here so that the history check in OnEnable wouldn't change repeatedly the position.
		if (val == 1)
		{
			// ON right-pivots the label at x 10; OFF left-pivots it at x -10.
			statusLabel.pivot = UIWidget.Pivot.Right;
			statusLabel.transform.localPosition = new Vector3(10.0f, -7.0f, 0.0f);
		} 
		else
		{
			statusLabel.pivot = UIWidget.Pivot.Left;
			statusLabel.transform.localPosition = new Vector3(-10.0f, -7.0f, 0.0f);
		}
	}
}
