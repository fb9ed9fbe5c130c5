using UnityEngine;

public class FingerPaintingCanvasPosition : MonoBehaviour {

	public BoxCollider toolBarCollider;
	public FingerPainting fingerPainting;
	
	// Use this for initialization
	void Start () {
		float toolBarTop = toolBarCollider.bounds.max.y;
		Debug.Log("Top of toolbar is at: " + toolBarTop);
		
		// visible portion of the camera goes from current pos to y = 1
		float yPos = Mathf.Lerp(toolBarTop, 1, 0.5f);
		// Centre the canvas halfway between the toolbar top and y = 1; a toolbar top of -0.6 puts
		// it at y = 0.2.
		Vector3 newPos = this.transform.position;
		newPos.y = yPos;
		this.transform.position = newPos;
		
		// find visible area
		float aspect = (float)Screen.width / (float)Screen.height;
		float width = Screen.width;
		float height = Screen.height;
		// Scale is relative to a 3:4 portrait screen, so 768x1024 gives 1 and a 9:16 screen gives
		// 0.75.
		float scale = width / height / 0.75f;
		this.transform.localScale = Vector3.one * scale;
		
		// create clamping area
		GameObject clampArea = new GameObject();
		clampArea.name = "ClampCanvasSize";
		
		// position it
		Vector3 pos = this.transform.position;
		pos.z = 1;	// Constrain drawing to the painting board itself.
		clampArea.transform.position = pos;
		
		// size it
		BoxCollider clampAreaColl = clampArea.AddComponent<BoxCollider>();
		clampAreaColl.isTrigger = true;
		Vector3 clampSize = clampAreaColl.size;
		clampSize.x = fingerPainting.GetComponent<Collider>().bounds.size.x;
		// Height spans from the toolbar top up to y = 1, so a top of -0.6 gives 1.6.
		clampSize.y = 1 - toolBarTop;
		clampSize.z = 0.01f;
		clampAreaColl.size = clampSize;
		
		// place it inside the painting
		clampArea.transform.parent = fingerPainting.transform;

		// Tell the painting how big it is so it can calculate the texture space properly
		fingerPainting.paintingAspectRatio = clampSize.y / clampSize.x;
	}
	
}
