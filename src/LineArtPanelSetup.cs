/*
 * Builds a scrollable row of line-art thumbnails for one palette group, and sets that group's logo
 * and background colour. SetCategoryGroup destroys any previous thumbnails and creates one prefab
 * per matching picture, each with its own material copy. A coroutine then lays out the grid and
 * recentres it one frame later. While enabled, the object listens for the store closing so
 * thumbnails are rebuilt with current lock state. From the second enable after the first frame,
 * OnEnable snaps the main and drawer panels into place depending on whether the last painting was
 * saved and whether it was blank.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LineArtPanelSetup : MonoBehaviour 
{
	/// <summary>
	/// Current group; its enum value also indexes logoPath and backgroundColours, so both arrays
	/// need an entry for every group value shown.
	/// </summary>
	public ColouringManager.ColourPaletteGroup group;
	public GameObject lineartPrefab;
	public string[] logoPath;
	public UITexture logo;
	public Color[] backgroundColours;
	public UITexture background;
	public StoreIAPManager.IAP[] validUnlocks;
	
	public AudioClip[] dialogClips;
	
	public TweenPosition mainLineartPanel;
	public TweenPosition drawerPanel;
	
	/// <summary>
	/// Stays true until the first Update, so an OnEnable before the first frame skips the panel
	/// tweens.
	/// </summary>
	private bool isInit = true;

	// Update is called once per frame
	void Update() 
	{
		isInit = false;
	}

	public void ResetCategoryGroup()
	{
		SetCategoryGroup(group);
	}
	
	public void SetCategoryGroup(ColouringManager.ColourPaletteGroup newGroup)
	{
		// Clean up in case there are some lineart images already loaded
		DestroyChildren();
		
		// Set the current category group
		group = newGroup;
		
		// Create an object for each available lineart
		int count = 0;
		
		// count tracks pictures already added for this group, so only the first match (count 0)
		// starts unlocked, except in the Blank group where every picture starts locked.
		foreach(ColouringManager.PictureId picId in TypedSingleton<ColouringManager>.Instance.GetCurrentColouringInfoDictionary().Keys)
		{
			if(TypedSingleton<ColouringManager>.Instance.GetColouringInfo(picId).paletteGroup == group)
			{
				bool isPictureLocked = false;
				
				// Add a lock icon to all but the first picture of the group
				if(count > 0 || group == ColouringManager.ColourPaletteGroup.Blank)
				{
					// Any single purchased unlock in validUnlocks clears the lock; the loop keeps
					// checking the rest after a match.
					isPictureLocked = true;
					
					// Check to see if the user has ever unlocked this picture
					foreach(StoreIAPManager.IAP unlock in validUnlocks)
					{
						Debug.Log ("attempting unlock on: " + unlock.ToString() + ":" + StoreIAPManager.Instance.isPurchased(unlock));
						if(StoreIAPManager.Instance.isPurchased(unlock))
						{
							Debug.Log ("unlocked page for because of: " + unlock.ToString());
							isPictureLocked = false;
						}
					}
				}
				
				// Position is zeroed because the UIGrid repositions children in
				// ReconfigureArrangement.
				GameObject newItem = NGUITools.AddChild(gameObject, lineartPrefab);
				newItem.transform.localPosition = Vector3.zero;
				newItem.GetComponent<LineArtSelection>().SetLineart(picId, isPictureLocked);
				UITexture selectionTexture = newItem.transform.FindChild("LineArt").GetComponent<UITexture>();
				// A per-thumbnail material copy keeps each texture assignment from changing the
				// prefab's shared material; DestroyChildren destroys these copies.
				selectionTexture.material = new Material(selectionTexture.material);
				count++;
				
				string textureName = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(picId).colouringLineImageAssetName;
				// The texture is loaded by asset name from the bundle held by ColouringManager.
				selectionTexture.material.mainTexture = TypedSingleton<ColouringManager>.Instance.loadedBundle.LoadAsset(textureName) as Texture2D;
			}
		}

		// Automatically recenter mainLineart
		transform.parent.GetComponent<UIScrollView>().ResetPosition();
		StartCoroutine("ReconfigureArrangement");
		
		logo.gameObject.SetActive(true);
		// For example, a group whose enum value is 2 loads Resources path "Logos/" + logoPath[2].
		logo.mainTexture = Resources.Load<Texture>("Logos/" + logoPath[(int)newGroup]);
		
		// Set the background color
		background.color = backgroundColours[(int)newGroup];
	}
	
	private static string GetWWWPrefixForStreamingAssets()
	{
		if (Application.platform == RuntimePlatform.Android)
			return string.Empty;
		return "file://";
	}
	
	/// <summary>
	/// On iPhone the bytes come from a synchronous file read; elsewhere the method waits on WWW
	/// until it is done and returns its bytes.
	/// </summary>
	private static byte[] LoadStreamedTextureBytesViaWWWOrFile(string pathToTexture)
	{
		bool isIPhonePlayer = (Application.platform == RuntimePlatform.IPhonePlayer);
		
		var tex = new Texture2D(4,4, TextureFormat.RGB24, false);
		if (!isIPhonePlayer)
		{
			pathToTexture = GetWWWPrefixForStreamingAssets() + pathToTexture;
			Debug.Log("Loading streamed resource using www: " + pathToTexture);
			using (var www = new WWW(pathToTexture))
			{
				while (!www.isDone) {}
				Debug.Log("Loaded bytes of PNG data: " + www.bytes.Length);
				return www.bytes;
			}
		}
		else
		{
			Debug.Log("Loading streamed resource using file: " + pathToTexture);
			var bytes = File.ReadAllBytes(pathToTexture);
			return bytes;
		}
	}
	
	private IEnumerator ReconfigureArrangement()
	{
		// repositionNow asks the grid to lay out on its next update; the one-frame yield lets that
		// happen before Recenter measures child positions.
		GetComponent<UIGrid>().repositionNow = true;
		
		yield return null;
		
		GetComponent<UICenterOnChild>().Recenter();
	}
	
	// This is called when the store view is dismissed
	private void UpdateStatus()
	{
		// Rebuilding with the same group refreshes lock icons after purchases made in the store.
		SetCategoryGroup(group);
		
	}
	
	private void OnEnable()
	{
		// Paired with the unsubscription in OnDisable so only enabled panels rebuild on store
		// close.
		StoreIAPManager.StoreClosed += UpdateStatus;
		
		if(!isInit)
		{
			// Unsaved work: non-blank snaps the main panel back and rebuilds thumbnails, blank
			// snaps the main panel back and the drawer forward; saved blank does the opposite;
			// saved non-blank leaves both panels alone.
			if(!(TypedSingleton<ColouringManager>.Instance.isModified && TypedSingleton<ColouringManager>.Instance.saveImageOnDisable))
			{
				if(TypedSingleton<ColouringManager>.Instance.lastActiveGroup != ColouringManager.ColourPaletteGroup.Blank)
				{
					Debug.Log("Cancelled new image");
					mainLineartPanel.duration = 0.0f;
					mainLineartPanel.PlayReverse();
					// Wipe out what has been shown in the main lineart panel in the case of unsaved painting.
					ResetCategoryGroup();
				}
				else
				{
					Debug.Log("Cancelled new blank image");
					mainLineartPanel.duration = 0.0f;
					mainLineartPanel.PlayReverse();
					drawerPanel.duration = 0.0f;
					drawerPanel.PlayForward();
				}
			}
			else if(TypedSingleton<ColouringManager>.Instance.lastActiveGroup == ColouringManager.ColourPaletteGroup.Blank)
			{
				Debug.Log("Finished new blank image");
				mainLineartPanel.duration = 0.0f;
				mainLineartPanel.PlayForward();
				drawerPanel.duration = 0.0f;
				drawerPanel.PlayReverse();
			}
		}

	}
	
	private void OnDisable()
	{
		StoreIAPManager.StoreClosed -= UpdateStatus;
		
		// Once disabled, thumbnails exist again only after SetCategoryGroup runs.
		DestroyChildren();
	}
	
	private void DestroyChildren()
	{
		foreach (Transform child in transform)
		{
			// Expects every child to have a "LineArt" child with a UITexture, as the prefab built
			// in SetCategoryGroup provides.
			UITexture selectionTexture = child.transform.FindChild("LineArt").GetComponent<UITexture>();
			Texture toBeRemoved = selectionTexture.mainTexture;
			if (toBeRemoved)
			{
				Debug.Log("Unloading line art texture: " + toBeRemoved.name);
			}
		}

		foreach (Transform child in transform)
		{
			// Materials created with new Material are not destroyed along with the GameObject, so
			// the copy is destroyed explicitly.
			Destroy(child.FindChild("LineArt").GetComponent<UITexture>().material);
			Destroy(child.gameObject);
		}
	}
	
}
