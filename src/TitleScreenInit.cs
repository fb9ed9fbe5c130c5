/*
 * Plays a splash dialog on start and, once about five seconds later, an idle prompt. Whenever it
 * is enabled, a picture is saved or PictureDeleted is called, it rescans the thumbnail folder from
 * ColouringManager. If TN_*.jpg files exist, it swaps the background, shows the portfolio drawer
 * with up to three of the newest thumbnails and enables the nav bar. Otherwise it hides the drawer
 * and disables the nav bar.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Linq;

public class TitleScreenInit : MonoBehaviour {
	public Texture replacementBackground;
	/// <summary>
	/// Static, so the prompt plays at most once while the program runs, even if this screen is
	/// recreated.
	/// </summary>
	public static bool hasIdlePromptPlayed = false;
	public GameObject portfolioDrawer;
	
	public GameObject navBar;

	public GameObject SavingPanel;

	public TweenPosition tween;

	public AudioClip splashDialog;
	public AudioClip idlePrompt;

	private float idleTimer = 0f;

	// Use this for initialization
	void Start () {
		NGUITools.PlayDialog(splashDialog);
	}
	// Update is called once per frame
	void Update () {
		idleTimer += Time.deltaTime;
		if(idleTimer > 5f && !hasIdlePromptPlayed){
			hasIdlePromptPlayed = true;
			NGUITools.PlayDialog(idlePrompt);
		}
	}
	void OnEnable()
	{
		FingerPainting.NewPictureSaved += HandleNewPictureSaved;
		SavingPanel.SetActive (false);
		CheckForSavedImages ();
	}

	public void PictureDeleted(){
		CheckForSavedImages ();
	}
	void HandleNewPictureSaved ()
	{
		CheckForSavedImages ();
	}
	void OnDisable()
	{
		// Unsubscribing here matches the subscription in OnEnable, so a disabled screen does not
		// rescan on saves.
		FingerPainting.NewPictureSaved -= HandleNewPictureSaved;
	}
	/// <summary>
	/// Waits one frame so the grid can apply repositionNow before the scroll view, three parents
	/// above the drawer, resets.
	/// </summary>
	IEnumerator ResetScrollView(){
		yield return null;
		portfolioDrawer.transform.parent.transform.parent.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	public void CheckForSavedImages(){
		DirectoryInfo dir = TypedSingleton<ColouringManager>.Instance.GetAllThumbnails();
		
		if (dir.Exists) {
			FileInfo[] info = dir.GetFiles("TN_*.jpg");
			// Sorted newest first, so slots 0 to 2 get the three most recently written files.
			info = info.OrderByDescending(f => f.LastWriteTime).ToArray();
			if (info.Length > 0) {
					GetComponent<UITexture>().mainTexture = replacementBackground;
					portfolioDrawer.transform.parent.gameObject.SetActive (true);
					portfolioDrawer.transform.parent.transform.parent.GetComponent<UIGrid>().repositionNow = true;
					StartCoroutine("ResetScrollView");
					navBar.GetComponent<Collider>().enabled = true;
					navBar.transform.GetChild(0).gameObject.SetActive(true);
				// With fewer than three files, the unused slots keep whatever material they
				// already had.
				for (int i = 0; i < 3; i++) {
					if (info.Length > i) {
						byte[] fileData = File.ReadAllBytes(info [i].FullName);
						Texture2D tex = new Texture2D (4, 4, TextureFormat.RGB24, false);
						tex.name = "TitleScreenThumbnail_" + info[i].Name;
						tex.LoadImage (fileData);
						// Copying the material means setting this slot's texture leaves the shared
						// material alone.
						Material newMat = new Material (portfolioDrawer.transform.GetChild (i).GetComponent<UITexture>().material);
						newMat.mainTexture = tex;
						// A 300x200 image gives 0.667, so a 150-wide entry becomes 100 tall.
						float aspectRatio = (float)tex.height / (float)tex.width;
						UITexture entry = portfolioDrawer.transform.GetChild (i).GetComponent<UITexture>();
						entry.height = (int)(entry.width * aspectRatio);
						entry.material = newMat;
					}
				}
			} else {
				portfolioDrawer.transform.parent.gameObject.SetActive (false);
				portfolioDrawer.transform.parent.transform.parent.GetComponent<UIGrid>().repositionNow = true;
				StartCoroutine("ResetScrollView");
				navBar.GetComponent<Collider>().enabled = false;
				navBar.transform.GetChild(0).gameObject.SetActive(false);
			}
		} else {
			portfolioDrawer.transform.parent.gameObject.SetActive (false);
			portfolioDrawer.transform.parent.transform.parent.GetComponent<UIGrid>().repositionNow = true;
			StartCoroutine("ResetScrollView");
			navBar.GetComponent<Collider>().enabled = false;
			navBar.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
