/*
 * Passes the chosen picture and optional saved stroke, file name and background to the sketch pad,
 * then activates the painting panel.
 */
using UnityEngine;

public class LoadPaintingPanel : MonoBehaviour 
{
    public GameObject paintingPanelCreativity;        //painting panel (sketch panel)
    public FingerPainting creativityFingerpainting;          //brush sketch pad art

    ColouringManager.PictureId pictureId;

	public void SetPictureId(ColouringManager.PictureId id, Texture2D savedStroke = null, string savedFileName = null, Texture2D savedBackground = null)
	{
        pictureId = id;
        creativityFingerpainting.OnSelectPicture(pictureId, savedStroke, savedFileName, savedBackground);
        paintingPanelCreativity.SetActive(true);
    }       
}
