/*
 * Clicking loads a background JPEG from streaming assets by name, shows it on the background quad
 * and the canvas, records its index, and resets the quad's transform.
 */
using UnityEngine;

public class SetBackgroundButton : MonoBehaviour
{
	public string background;
	public int backgroundIndex = -1;

	void OnClick()
	{
		string localFilePath = Application.streamingAssetsPath + "/Backgrounds/" + background + ".jpg"; 
		Debug.Log("Loading background: " + localFilePath);

		Texture2D loadedTex = FingerPainting.LoadStreamedTextureViaWWWOrFile(localFilePath);

		FingerPainting.instance.backgroundQuad.GetComponent<Renderer>().material.mainTexture = loadedTex; 
		FingerPainting.instance.SetCanvasBackgroundTexture(loadedTex);

		FingerPainting.instance.backgroundIndex = backgroundIndex;
		// A swatch background replaces any photo, so the save keeps the index and no photo.
		FingerPainting.instance.customBackground = false;
		// Resetting scale and rotation undoes any transform a previous background left on the
		// shared quad.
		FingerPainting.instance.backgroundQuad.localScale = Vector3.one;
		FingerPainting.instance.backgroundQuad.localRotation = Quaternion.identity;

		GarbageCollector.timeToNextGarbage = 1.0f;
	}
}
