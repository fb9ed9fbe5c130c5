/*
 * Clicking asks the referenced painter to select the configured picture id.
 */
using UnityEngine;

public class SetFingerPaintingPicture : MonoBehaviour
{
	public ColouringManager.PictureId pictureId;
	public FingerPainting fingerPainting;
	
	void OnClick()
	{
		fingerPainting.OnSelectPicture(pictureId, null,null,null);
	}
}
