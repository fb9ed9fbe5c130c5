using UnityEngine;

/// <summary>
/// Opens a store page when clicked.
/// </summary>
public class ShowCyteraEmailCaptureOnClick : MonoBehaviour
{
	
	
	void OnClick()
	{
		Debug.Log("Launching Cytera email capture");
		Application.OpenURL("market://details?id=air.example.colouringapp");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
