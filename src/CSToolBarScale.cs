using UnityEngine;

public class CSToolBarScale : MonoBehaviour {
	
	public UICamera uiCamera;
	
	// Use this for initialization
	void OnEnable () {
		float width = uiCamera.GetComponent<Camera>().pixelWidth;
		float height = uiCamera.GetComponent<Camera>().pixelHeight;
		
		Debug.Log("Rescaling toolbar for UICamera of size: " + width + "x" + height);
		float aspect = width / height;
		Debug.Log("Screen aspect: " + aspect);
		
		//If the screen's width:height ratio is narrower than 3:4, scale the toolbar down by that proportion
		float factor = (width / height)/(0.75f);
		
		// For example, 1080x1920 gives 0.5625 / 0.75 = 0.75, shrinking the toolbar to 75%. At 3:4
		// or wider the scale is left untouched.
		if(factor < 1f){
			this.transform.localScale = Vector3.one * factor;
		}
	}
}
