using UnityEngine;
using System.Collections;
using System.IO;
using System.Linq;

/// <summary>
/// Builds one portfolio page per saved thumbnail, newest first.
/// </summary>
public class SetupPortfolioGallery : MonoBehaviour
{
	public GameObject portfolioPagePrefab;

	public CreateBackgroundSwatch backgrounds;
	public Texture blankBackground;

	public TitleScreenInit portfolioSetup;
	
	void OnEnable()
	{
		// Destroy takes effect at end of frame, so Setup waits one frame before adding pages.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}

		StartCoroutine("Setup");
	}

	void OnDisable()
	{
		// Each page's thumbnail texture is destroyed to free memory, except the shared white
		// placeholder, and so is the page's own material.
		foreach (Transform page in transform)
		{
			UITexture previewTex = page.FindChild("Thumbnail").GetComponent<UITexture>();
			Texture backgroundPicture = previewTex.material.GetTexture("_MainTex");
			if (backgroundPicture != ColouringManager.Instance.whiteTexture)
			{
				Destroy(backgroundPicture);
			}
			Destroy(previewTex.material);
		}

		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}

	private IEnumerator Setup()
	{
		yield return null; //Wait one frame so the portfolio can reset itself.
		
		DirectoryInfo dirInfo = ColouringManager.Instance.GetAllThumbnails();
		if (dirInfo.Exists == true)
		{
			FileInfo[] files = dirInfo.GetFiles("*.jpg");

			//order the files by the time they were created
			files = files.OrderByDescending(f => f.LastWriteTime).ToArray();

			Debug.Log("Pre-saved thumbnail count: " + files.Length);
			
			foreach (FileInfo file in files)
			{
				if (file.Name.StartsWith("TN_"))
				{
					// The first match is the newest file, recorded as the latest thumbnail.
					if (ColouringManager.Instance.latestThumbnailPath == string.Empty)
					{
						ColouringManager.Instance.latestThumbnailPath = file.FullName;
						portfolioSetup.CheckForSavedImages();
					}

					GameObject newItem = NGUITools.AddChild(gameObject, portfolioPagePrefab);
					// Moves new pages off-screen until the grid lays them out.
					newItem.transform.position = new Vector3(-10, 0, 0);
					
					UITexture previewTex = newItem.transform.FindChild("Thumbnail").GetComponent<UITexture>();
					// Each page gets its own material copy so thumbnails do not overwrite each
					// other.
					previewTex.material = new Material(previewTex.material);
					previewTex.material.SetTexture("_MainTex", ColouringManager.Instance.whiteTexture);
					previewTex.material.color = Color.white;
	
					PortfolioPage portfolioPage = newItem.GetComponent<PortfolioPage>();
					portfolioPage.thumbnailFileInfo = file;
					// Strips the 3-character "TN_" prefix: "TN_pic.jpg" becomes "pic.png".
					portfolioPage.pathToFullFile = file.Name.Substring(3).Replace(".jpg", ".png");
				}
			}
			
			transform.parent.GetComponent<UIScrollView>().ResetPosition();
			GetComponent<UIGrid>().repositionNow = true;
			// The grid repositions on the next frame, so recentering must wait for it.
			yield return null; //Wait one frame so we are certain the pages have population in the portfolio and are in the correct places
			GetComponent<UICenterOnChild>().Recenter();
			Debug.Log("Portfolio finished setting up");
		}
	}
}
