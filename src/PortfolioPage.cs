/*
 * Drives one saved-picture item in the portfolio scroller. It scales and depth-sorts itself by its
 * horizontal distance from the centre, streams its thumbnail in only while near the screen centre,
 * and frees the thumbnail when it moves away. It also offers open, delete, save-to-gallery and
 * print actions. All file actions derive sibling file names from pathToFullFile. Update starts the
 * thumbnail coroutine on the first frame, which then polls every frame for the object's life.
 * Opening a picture waits for its asset bundle before handing textures to paintingPanel and hiding
 * portfolioPanel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;

public class PortfolioPage : MonoBehaviour
{
	public GameObject closedTab;
	public GameObject openedTab;
	public GameObject tabBack;
	public GameObject savedOverlay;
	public AudioClip dragStartClip;
	public AudioClip dragStopClip;
	/// <summary>
	/// File name of the saved .png inside the picture folder; used as a GetFiles search pattern and
	/// as the base for the TN_, SS_, _background and .xml sibling names.
	/// </summary>
	public string pathToFullFile;
	public LoadPaintingPanel paintingPanel;
	public GameObject portfolioPanel;
	public GameObject androidTab;
	public GameObject iosTab;
    private float worldCenter;
    public TitleScreenInit portfolioManagement;
    /// <summary>
    /// True while the item's depths carry the +5 boost applied near the centre; it stops Update
    /// from adding or removing the boost twice.
    /// </summary>
    private bool frontSorted = false;
    private bool isInitialUpdate = true;
    /// <summary>
    /// Thumbnail file to stream in; while it is null, UpdateTextureLoading never starts a load.
    /// </summary>
    public FileInfo thumbnailFileInfo;

	[DllImport("__Internal", EntryPoint="_etceteraPrintFile")]
	private static extern void _etceteraPrintFile( string filePath );

	private void OnClick()
	{
		// Run as a coroutine because the asset bundle load must finish before the picture is set
		// up.
		StartCoroutine(SetupForPortfolioPage());
	}

	IEnumerator SetupForPortfolioPage()
	{
		DirectoryInfo dirInfo = new DirectoryInfo(ColouringManager.GetPictureFolderPath());

		if(dirInfo.Exists)
		{
			Debug.Log("Looking for snapshot file " + pathToFullFile);
			// The name is used as a search pattern and the first match is read.
			FileInfo[] file = dirInfo.GetFiles(pathToFullFile);
			byte[] bytes = File.ReadAllBytes(file[0].FullName);
			Texture2D newTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);
			newTexture.LoadImage(bytes);
			newTexture.name = "PortfolioPage_OnClick_" + file[0].Name;

            // look for the background of the pic
            Texture2D savedBackground = null;
            // For Cat_2_123.png the pattern is Cat_2_123_background.png; when there is no match,
            // savedBackground stays null and is passed on as null.
            FileInfo[] backgroundFile = dirInfo.GetFiles(pathToFullFile.Replace(".png", "_background.png"));
            if (backgroundFile.Length > 0)
            {
                Debug.Log("Found a saved background");
                byte[] bytesBackground = File.ReadAllBytes(backgroundFile[0].FullName);
                savedBackground = new Texture2D(4, 4, TextureFormat.RGB24, false);
                savedBackground.LoadImage(bytesBackground);
                savedBackground.name = "PortfolioPage_OnClick_BG_" + file[0].Name;
            }
            
            // e.g. Category_2_234234234
            char[] delimiters = new char[] {'_'};
			string[] fileNameParts = pathToFullFile.Split(delimiters);

			// Enum.Parse throws if the first name part is not a ColourPaletteGroup member name, so
			// saved file names must start with one.
			ColouringManager.ColourPaletteGroup categoryEnum = (ColouringManager.ColourPaletteGroup)System.Enum.Parse(typeof(ColouringManager.ColourPaletteGroup), fileNameParts[0]);
            MusicManager.Instance.PlayMusic(categoryEnum);
			string pictureIndex = fileNameParts[1];
			
			string bundleName = categoryEnum.ToString().ToLower();
			// Waits until the bundle named by the lower-case category has loaded, so the picture
			// can be built from it.
			yield return ColouringManager.Instance.StartCoroutine(ColouringManager.Instance.LoadAssetBundle(bundleName));

			ColouringManager.PictureId picId = new ColouringManager.PictureId(categoryEnum, pictureIndex);
			
			paintingPanel.SetPictureId(picId, newTexture, pathToFullFile, savedBackground);
			Destroy(newTexture);

			portfolioPanel.SetActive(false);
            Analytics.DMOAnalyticsNavigationAction("home_screen", "selected_savedPicture");
        }
	}

	void ScrollDragStart()
	{
		NGUITools.PlaySound(dragStartClip);
	}

	void ScrollDragStop()
	{
		NGUITools.PlaySound(dragStopClip);
	}

	public void DeleteItem()
	{
		DirectoryInfo dirInfo = new DirectoryInfo(ColouringManager.GetPictureFolderPath());

		if(dirInfo.Exists)
		{
			FileInfo[] file = dirInfo.GetFiles(pathToFullFile);
			file[0].Delete();

			// For Cat_2_123.png the siblings removed along with the .png are TN_Cat_2_123.jpg,
			// Cat_2_123.xml and SS_Cat_2_123.jpg.
			FileInfo[] thumbnailFile = dirInfo.GetFiles(pathToFullFile.Insert(0, "TN_").Replace(".png", ".jpg"));
			thumbnailFile[0].Delete();

            FileInfo[] xmlDataFile = dirInfo.GetFiles(pathToFullFile.Replace(".png", ".xml"));
            xmlDataFile[0].Delete();

            FileInfo[] snapShotFile = dirInfo.GetFiles(pathToFullFile.Insert(0, "SS_").Replace(".png", ".jpg"));
            snapShotFile[0].Delete();
        }

        ColouringManager.Instance.latestThumbnailPath = string.Empty;
		portfolioManagement.PictureDeleted();
		// The grid is told to reposition so the remaining items close the gap left by this one,
		// which is destroyed at frame end.
		transform.parent.GetComponent<UIGrid>().repositionNow = true;
		Destroy(gameObject);
	}

	public void SaveToCameraRoll()
	{
		string snapShotFile = ColouringManager.GetPictureFolderPath() + "/" + "TN_" + pathToFullFile.Replace(".png", ".jpg");
        // Built as the TN_ name and then switched to SS_, so the gallery receives the snapshot jpg
        // rather than the thumbnail; the gallery title is suffixed with seconds since startup.
        snapShotFile = snapShotFile.Replace("/TN_", "/SS_");
        Debug.Log("Save file located at " + snapShotFile);
		EtceteraAndroid.saveImageToGallery(snapShotFile, "cs2_" + Time.realtimeSinceStartup);
		// The confirmation overlay is shown straight after the request, without waiting for a
		// result.
		StartCoroutine("ImageSaved");
	}
	
	void HandlesaveImageToPhotoAlbumSucceededEvent()
	{
		// Shows the same 1.5 second confirmation overlay as SaveToCameraRoll.
		StartCoroutine("ImageSaved");
	}
	
	IEnumerator ImageSaved()
	{
		savedOverlay.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		savedOverlay.SetActive(false);
	}
	
	public void PrintImage()
	{
		string snapShotFile = ColouringManager.GetPictureFolderPath() + "/" + "TN_" + pathToFullFile.Replace(".png", ".jpg");
        snapShotFile = snapShotFile.Replace("/TN_", "/SS_");
        // Passes the same SS_ snapshot path to the statically linked native print function.
        _etceteraPrintFile( snapShotFile );
	}


	public void OpenTab()
	{
		closedTab.SetActive(false);

		openedTab.SetActive(true);
		openedTab.GetComponent<TweenPosition>().PlayForward();

		tabBack.GetComponent<TweenScale>().PlayForward();
	}
	
	public void CloseTab()
	{
		closedTab.SetActive(true);
		
		openedTab.GetComponent<TweenPosition>().PlayReverse();

		// Children are hidden before the scale tween reverses; EnableTabOptions shows them again
		// only while tabBack's scale is above zero.
		foreach (Transform child in tabBack.transform)
		{
			child.gameObject.SetActive(false);
		}

		tabBack.GetComponent<TweenScale>().PlayReverse();
	}

	public void EnableTabOptions()
	{
		// An x scale above 0 means tabBack is expanded, so its option buttons are revealed; at 0
		// it has collapsed and the opened tab is hidden.
		if(tabBack.transform.localScale.x > 0)
		{
			foreach (Transform child in tabBack.transform)
			{
				child.gameObject.SetActive(true);
			}
		}
		else
		{
			openedTab.SetActive(false);
		}
	}

	void Awake()
	{
		// On Android androidTab is removed, and on iPhone iosTab is removed; other platforms keep
		// both.
		if(Application.platform == RuntimePlatform.Android)
		{
			Destroy(androidTab);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Destroy(iosTab);
		}
	}

	private float proximityCheck = 0.5f;
    void Update()
    {
        // When we start up the first UpdateTextureTransform will be called which sets up keeping the UI properly updated with its textures etc
        // Part of its job is to initialise the texture to the proper showing or to the loading placeholder etc, and as we need the thing rendered
        // we need it to complete 2 frames of rendering so we yield on the first 2 frames of the coroutine. The other thing its job has to do is OFF screen
        // or out of "range" and make sure we release the texture, tested on slow device and it does not happen automatically.
        // In theory there could still be a gap, where its moving quickly through the ranges
        if (isInitialUpdate)
        {
            StartCoroutine(UpdateTextureLoading());
            isInitialUpdate = false;
        }


        // Scale shrinks linearly with distance from worldCenter, capped at 0.3: a distance of 0.1
        // gives a scale of 0.9, while 0.5 clamps to 0.3 and gives 0.7.
        float horizontalDistance = Mathf.Abs(transform.position.x - worldCenter);
        transform.localScale = Vector3.one - (Vector3.one * (Mathf.Clamp((horizontalDistance),0,0.3f)));
		
		// A scale above 0.8, meaning a distance under 0.2, raises the item and its sprite and
		// texture children by 5 depth so the centre item draws above its neighbours.
		if(transform.localScale.x > 0.8f && frontSorted == false)
		{
			GetComponent<UITexture>().depth += 5;

			foreach( Transform child  in transform)
			{
				if(child.GetComponent<UISprite>())
				{
					child.GetComponent<UISprite>().depth += 5;
				}
				if(child.GetComponent<UITexture>())
				{
					child.GetComponent<UITexture>().depth += 5;
				}
			}

			frontSorted = true;

		}
		else if(transform.localScale.x < 0.8f && frontSorted == true)
		{
			GetComponent<UITexture>().depth -= 5;
			
			foreach( Transform child  in transform)
			{
				if(child.GetComponent<UISprite>())
				{
					child.GetComponent<UISprite>().depth -= 5;
				}
				if(child.GetComponent<UITexture>())
				{
					child.GetComponent<UITexture>().depth -= 5;
				}
			}

			frontSorted = false;
		}
	}

	IEnumerator UpdateTextureLoading()
	{
        // wait 2 frames or we may be killing the texture prematurely
        yield return null;
        yield return null;

        while (true)
        {
            // The preview widget is looked up by the child name Thumbnail on every pass.
            UITexture previewTex = transform.FindChild("Thumbnail").GetComponent<UITexture>();

            // The visible band is world x strictly between -2 and 2; both loading and releasing
            // depend on it.
            if ((this.transform.position.x > -2f) && (this.transform.position.x < 2))
            {
                // A load starts only while the preview still shows the shared white placeholder,
                // so a thumbnail that is already loaded is not fetched again.
                if((previewTex.mainTexture == ColouringManager.Instance.whiteTexture) && (thumbnailFileInfo != null))
                {
                    Debug.Log("Starting load of thumbnail: " + thumbnailFileInfo.Name + " when transform at: " + this.transform.position.x);
                    string fileURL = "file://" + thumbnailFileInfo.FullName;

                    Texture2D newTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);

                    using (WWW www = new WWW(fileURL))
                    {
                        bool loadRejected = false;
                        while (!www.isDone && !loadRejected )
                        {
                            // After each yield the position is checked again, and leaving the band
                            // cancels the load so no texture is applied off screen.
                            yield return www;
                            if ((this.transform.position.x > -2f) && (this.transform.position.x < 2))
                            {
                                // Still good to load, keep going
                            }
                            else
                            {
                                Debug.Log("Cancelled load at position: " + this.transform.position.x + " for thumb: " + thumbnailFileInfo.Name);
                                loadRejected = true;
                            }

                        }

                        if (loadRejected == false)
                        {
                            Debug.Log("Object tansform is: " + this.transform.position.x + "when loaded" + thumbnailFileInfo.Name);
                            newTexture.name = "LoadedThumbnail_" + thumbnailFileInfo.Name;
                            // The 4x4 placeholder is destroyed and replaced by the downloaded
                            // texture, which becomes the material's _MainTex; the panel refresh
                            // makes the change draw.
                            Destroy(newTexture);
                            newTexture = www.textureNonReadable;
                            previewTex.material.SetTexture("_MainTex", newTexture);
                            var panel = NGUITools.FindInParents<UIPanel>(transform);
                            panel.Refresh();
                        }
                    }
                    
                    // After a cancelled load newTexture is still the 4x4 placeholder, so aspect is
                    // 1; after a 200x100 thumbnail it is 0.5, and both widgets get half their
                    // width as their height.
                    float aspect = (float)newTexture.height / (float)newTexture.width;
                    previewTex.height = (int)(previewTex.width * aspect);
                    GetComponent<UITexture>().height = (int)(GetComponent<UITexture>().width * aspect);
                    previewTex.material.color = Color.white;
                    // The placeholder of a cancelled load is no longer needed once measured.
                    if (newTexture != previewTex.material.GetTexture("_MainTex")) Destroy(newTexture);

                }          
            }
            else  // We are beyond range, release the texture if one was loaded
            {
                // Out of the band, any loaded thumbnail is destroyed and the white placeholder is
                // restored, which also re-arms the load check above.
                if (previewTex.material.mainTexture != ColouringManager.Instance.whiteTexture)
                {
                    Destroy(previewTex.material.mainTexture);
                    previewTex.material.mainTexture = (Texture2D)ColouringManager.Instance.whiteTexture;


                    var panel = NGUITools.FindInParents<UIPanel>(transform);
                    
                    panel.Refresh();
                    
                }
            }

            yield return null; // One frame pause before we look for changes again
        }
	}
}
