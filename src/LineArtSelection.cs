/*
 * Drives one line-art thumbnail in the picker. SetLineart stores the picture and its lock state;
 * OnEnable sets heights from the screen aspect ratio. A click either passes the picture to the
 * painting panel and tweens the picker away, or plays a locked prompt and notifies the store.
 * Update scales the thumbnail by distance from centre and finishes the deferred deactivation a
 * frame after a click.
 */
using UnityEngine;

public class LineArtSelection : MonoBehaviour 
{
	public LoadPaintingPanel paintingPanel;
	public GameObject 	portfolioPanel;

	ColouringManager.PictureId 		pictureId;
	public GameObject 				lineartSelectionPanel;

	public AudioClip 	dragStartClip;
	public AudioClip 	dragStopClip;
	public UITexture	lineart;
	public UITexture	background;
	public UISprite		lockIcon;
	
	bool isLocked = false;
	
	public AudioClip lockedClip;
	
	private bool setToDeactivate = false;
	/// <summary>
	/// Static, so the locked dialog plays once across all thumbnails while the app runs.
	/// </summary>
	public static bool hasLockedClipPlayed = false;
	
	private float worldCenter = 0.0f;

	public void SetLineart(ColouringManager.PictureId picId, bool isPictureLocked = false)
	{
		pictureId = picId;
		
		isLocked = isPictureLocked;
		lockIcon.enabled = isLocked;
	}
	
	private void OnEnable()
	{

		bool isPortraitMode = false;
		// Width over height at or below 0.72 counts as portrait, e.g. 720x1280 gives 0.5625.
		if ((float)Screen.width / (float)Screen.height <= 0.72f)
		{
			isPortraitMode = true;
			Debug.Log("screen aspect ratio is " + (float)Screen.height / (float) Screen.width);
		}
		
		if (isPortraitMode)
		{
			// Heights follow width by a fixed factor: width 100 gives 161 in portrait and 117 in
			// landscape after int truncation.
			GetComponent<UITexture>().height = (int) (1.6129032f * (float) GetComponent<UITexture>().width);
			lineart.height = (int) (1.6129032f * (float) lineart.width);
			background.height = (int) (1.6129032f * (float) background.width);

					lineart.material.SetVector("_overlayScaleOffset", new Vector4(1.0f, 0.97f, 0.0f, 0.015f));
		}
		else
		{

			GetComponent<UITexture>().height = (int) (1.1764705f* (float) GetComponent<UITexture>().width);
			lineart.height = (int) (1.1764705f* (float) lineart.width);
			background.height = (int) (1.1764705f* (float) background.width);

					lineart.material.SetVector("_overlayScaleOffset", new Vector4(1.0f, 0.65f, 0.0f, 0.175f));
		}
	}

	private void ScrollDragStart()
	{
		NGUITools.PlaySound(dragStartClip);
	}

	private void ScrollDragStop()
	{
		NGUITools.PlaySound(dragStopClip);
	}

	private void OnClick()
	{
		// If the artwork is not locked, load the panel & hide it from showing
		if (!isLocked) 
		{
			paintingPanel.SetPictureId(pictureId);
			
			// The picker is placed at y -2048 and its tween applied instantly with zero duration.
			lineartSelectionPanel.transform.localPosition = new Vector3(0.0f, -2048.0f, 0.0f);
			TweenPosition tweenPosition = lineartSelectionPanel.GetComponent<TweenPosition>();
			tweenPosition.duration = 0.0f;
			tweenPosition.PlayForward();
			// Portfolio deactivation waits for the next Update.
			setToDeactivate = true;
			
			Analytics.DMOAnalyticsNavigationAction("home_screen", "selected_" + pictureId);
			
		}
		else
		{
			
			if(!hasLockedClipPlayed)
			{
				hasLockedClipPlayed = true;
				NGUITools.PlayDialog(lockedClip);
			}
			
			ColouringManager.ColourPaletteGroup group = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).paletteGroup;
			// The store receives the picture's palette group and a context such as
			// "colouring_page_" plus the group name.
			StoreIAPManager.Instance.LockedItemSelected(group, false, "colouring_page_" + group);
		}
	}
	
	void Update()
	{
		float distFromCentre = Mathf.Abs(transform.position.x - worldCenter);
		// Scale is 1 minus the clamped distance: 0.1 away gives 0.9, anything 0.3 or farther gives
		// 0.7.
		transform.localScale = Vector3.one - Vector3.one * Mathf.Clamp(distFromCentre, 0.0f, 0.3f);
		
		if (setToDeactivate) {
			TweenPosition tweenPosition = lineartSelectionPanel.GetComponent<TweenPosition>();
			setToDeactivate = false;
			// Restores a 0.5 second duration after the instant tween in OnClick.
			tweenPosition.duration = 0.5f;
			portfolioPanel.SetActive(false);
		}
	}
	

}
