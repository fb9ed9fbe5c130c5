// The example's scene builder, backgrounds and stickers part: the background swatch and its button,
// the photo album button, the camera panel's buttons, the sticker brush of the sticker buttons, the
// sticker control (delete button and pinch-twist marker), and the free page's reveal model.
using UnityEngine;
using Selection = SecondaryPanelManager.SecondarySelection;

public partial class SceneBuilder
{
	public GetTextureFromPhotoAlbum photoAlbum;
	public CameraCloseButton cameraClose;
	public StickerPinchTwist stickerPinchTwist;

	/// <summary>
	/// The reveal model's ortho camera width on the free page, and so the sticker canvas' height.
	/// </summary>
	public const float RevealWidth = 40f;

	partial void BuildBackgroundsAndStickers()
	{
		// The background panel: the swatch of the picture's group and the photo album button.
		GameObject backgroundPanel = secondaryPanels.secondaryPanels[(int)Selection.background];
		ToolButton("BackgroundTool", Selection.background, false);
		CreateBackgroundSwatch swatch = fingerPainting.backgrounds;
		swatch.transform.SetParent(backgroundPanel.transform, false);
		CreateBackgroundSwatch.CategoryBackgrounds ship = new CreateBackgroundSwatch.CategoryBackgrounds();
		ship.category = PropertyGroup;
		ship.backgroundTextures = new[] { "Deck", "Ocean" };
		swatch.categories = new[] { ship };
		GameObject button = Prefab("BackgroundButton");
		button.AddComponent<BoxCollider>();
		button.AddComponent<UITexture>();
		button.AddComponent<SetBackgroundButton>();
		swatch.setBackgroundButtonPrefab = button;
		swatch.gameObject.SetActive(true);
		GameObject album = Child(backgroundPanel, "PhotoAlbum");
		album.AddComponent<BoxCollider>();
		photoAlbum = album.AddComponent<GetTextureFromPhotoAlbum>();

		// The camera tool opens the camera panel; the close and reverse buttons show once it has slid in.
		// Closing clears the custom background and goes back to the background panel.
		GameObject cameraPanel = secondaryPanels.secondaryPanels[(int)Selection.camera];
		fingerPainting.cameraButton.gameObject.AddComponent<SelectSecondaryPanel>().selection = Selection.camera;
		Child(cameraPanel, "TakePicture").AddComponent<UIButton>().onClick.Add(new EventDelegate(fingerPainting, "TakeCameraPicture"));
		GameObject reverse = Child(cameraPanel, "ReverseCamera");
		reverse.SetActive(false);
		reverse.AddComponent<UIButton>().onClick.Add(new EventDelegate(fingerPainting, "ReverseCamera"));
		GameObject close = Child(cameraPanel, "CameraClose");
		close.SetActive(false);
		cameraClose = close.AddComponent<CameraCloseButton>();
		cameraClose.reverseCameraButton = reverse;
		close.AddComponent<SelectSecondaryPanel>().selection = Selection.background;
		cameraPanel.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(cameraClose, "SetButtonActive"));

		// A sticker button also chooses the sticker brush.
		ButtonSetBrushSize stickerBrush = stickerSwatch.baseStickerButton.GetComponent<ToolUnlockControl>().unlocked.AddComponent<ButtonSetBrushSize>();
		stickerBrush.Brush = new FingerPainting.Brush();
		stickerBrush.Brush.isGeoSticker = true;
		// Sticker space is the canvas' UV space times the sticker camera's size.
		stickers.stickerCamera.orthographicSize = RevealWidth / 2f;
		GameObject control = stickers.activeStickerControl;
		control.SetActive(false);
		GameObject delete = Child(control, "DeleteSticker");
		delete.transform.localPosition = new Vector3(20f, 20f, 0f);
		delete.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
		delete.AddComponent<DeleteStickerButton>();
		GameObject marker = Child(control, "StickerMarker");
		marker.AddComponent<UISprite>();
		stickerPinchTwist = marker.AddComponent<StickerPinchTwist>();
		stickerPinchTwist.modelPrefab = Child(prefabs, "StickerModel");

		// The free page's reveal model: a plane far from the UI, seen by its "uvCamera" node.
		GameObject model = Child(prefabs, "RevealPlane");
		model.transform.localPosition = new Vector3(1000f, 0f, 0f);
		Mesh plane = Quad(RevealWidth);
		plane.normals = new Vector3[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
		model.AddComponent<MeshFilter>().sharedMesh = plane;
		model.AddComponent<MeshRenderer>();
		model.AddComponent<MeshCollider>().sharedMesh = plane;
		Transform uvCamera = Child(model, "uvCamera").transform;
		uvCamera.localPosition = new Vector3(0f, 0f, -10f);
		uvCamera.localRotation = Quaternion.Euler(0f, 90f, 0f);
		ColouringManager.ColouringInfo info = colouringManager.transform.Find(PropertyGroup + "_01").GetComponent<ColouringInfoData>().data;
		info.revealEffectEnabled = true;
		info.revealObjectPrefab = model;
		info.revealMayaOrthoCameraWidth = RevealWidth;
	}
}
