using UnityEngine;

/// <summary>
/// Clears to solid colour when it is the only camera, otherwise clears depth only so it layers over
/// others.
/// </summary>
public class SelectCameraClearMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//CameraClearFlags.Depth seems to turn this off entirely - swapping this for a solid colour.
		if (Camera.allCameras.Length == 1)	
			GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		else
			GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
	}
}
