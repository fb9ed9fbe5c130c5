using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Backgrounds (swatch, camera, photo album), stickers and the reveal model.
public class StickersTests
{
	static void Do(string action, params Vector2[] points)
	{
		foreach (Vector2 p in points) {
			action += " " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
		}
		Program.Perform(action);
	}

	// The screen point of a point in sticker space: the canvas' stroke space times the sticker camera's size.
	static Vector2 ScreenOf(SceneBuilder scene, Vector3 p)
	{
		Vector2 uv = (Vector2)p / scene.stickers.stickerCamera.orthographicSize;
		return scene.uiCamera.WorldToScreenPoint(scene.fingerPainting.uvSpaceToWorldSpace(uv));
	}

	static void AssertNear(Vector2 expected, Vector2 actual, float within)
	{
		Assert.True(Vector2.Distance(expected, actual) < within, "expected " + expected + ", got " + actual);
	}

	static void AssertNoErrors()
	{
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error:"));
	}

	static GameObject Sticker(SceneBuilder scene, string name)
	{
		return scene.stickers.allActiveStickers.Find(s => s.name == name);
	}

	[Fact]
	public void BackgroundsComeFromTheSwatchTheCameraAndTheAlbum()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		FingerPainting fp = scene.fingerPainting;
		Renderer quad = fp.backgroundQuad.GetComponent<Renderer>();
		Transform swatch = fp.backgrounds.transform;
		Assert.Equal(2, swatch.childCount);
		Assert.Equal("Ocean", swatch.GetChild(1).GetComponent<SetBackgroundButton>().background);
		Assert.Equal(1, swatch.GetChild(1).GetComponent<SetBackgroundButton>().backgroundIndex);
		Program.Perform("click BackgroundTool");
		Program.Perform("click BackgroundSwatch/#1");
		Assert.Equal(8, quad.material.mainTexture.width);
		Assert.Equal(1, fp.backgroundIndex);

		// The index saved with the picture comes back when it is opened again.
		string file = fp.savedFileName;
		scene.colouringManager.SaveToDisc(new Texture2D(4, 4), fp.pictureId, file);
		scene.paintingPanel.gameObject.SetActive(false);
		fp.backgroundIndex = -1;
		scene.paintingLoader.SetPictureId(fp.pictureId, null, file);
		Host.Step();
		Assert.Equal(1, fp.backgroundIndex);
		Assert.Equal(8, quad.material.mainTexture.width);

		// The camera: the front camera plays, the quad follows its frame, the close button shows.
		Host.WebCamRotationAngle = 90;
		Program.Perform("click CameraTool");
		Host.Run(0.5f);
		WebCamTexture front = (WebCamTexture)quad.material.mainTexture;
		Assert.True(front.isPlaying);
		Assert.Equal("Camera 1", front.deviceName);
		Assert.Equal(new Vector3(-1f, -640f / 480f, 1f), fp.backgroundQuad.localScale);
		Assert.Equal(90f, fp.backgroundQuad.localEulerAngles.z, 3);
		Assert.True(scene.cameraClose.gameObject.activeSelf);
		Assert.True(scene.cameraClose.reverseCameraButton.activeSelf);
		Program.Perform("click ReverseCamera");
		WebCamTexture back = (WebCamTexture)quad.material.mainTexture;
		Assert.Equal("Camera 0", back.deviceName);
		Assert.False(front.isPlaying);
		Program.Perform("click TakePicture");
		Host.Run(0.5f);
		Assert.False(back.isPlaying);
		Assert.Equal(Quaternion.identity, fp.backgroundQuad.localRotation);
		Assert.Equal(SecondaryPanelManager.SecondarySelection.background, scene.secondaryPanels.currentActivePanel);
		Assert.True(fp.customBackground);
		Assert.Same(fp.backgroundRenderTexture, fp.GetComponent<Renderer>().material.GetTexture("_BackgroundTex"));
		Assert.False(scene.cameraClose.gameObject.activeSelf);
		// A swatch background then replaces the photo, which is not saved with the picture.
		Program.Perform("click BackgroundSwatch/#1");
		Assert.False(fp.customBackground);
		Program.Perform("click CameraTool");
		Host.Run(0.5f);
		WebCamTexture camera = (WebCamTexture)quad.material.mainTexture;
		Program.Perform("click CameraClose");
		Assert.Null(quad.material.mainTexture);
		Assert.False(camera.isPlaying);

		// The album: a file that is no image is reported; the picked image becomes the background.
		string picked = Path.Combine(Host.PersistentDataPath, "picked.png");
		File.WriteAllBytes(picked, new byte[] { 1, 2, 3 });
		Program.Perform("click BackgroundTool");
		Program.Perform("click PhotoAlbum");
		Assert.Equal("albumImage.jpg", EtceteraAndroid.AlbumPrompt);
		Program.Perform("pick " + picked);
		Assert.Contains("textureLoadFailed: " + picked, Host.Log);
		File.WriteAllBytes(picked, new Texture2D(16, 8).EncodeToPNG());
		Program.Perform("click PhotoAlbum");
		Program.Perform("pick " + picked);
		Assert.Equal(16, quad.material.mainTexture.width);
		Assert.Equal(8, quad.material.mainTexture.height);
		// The quad keeps the photo's aspect on the canvas: its width over height times the canvas' height over width.
		Assert.Equal(2f * SceneBuilder.CanvasHeight / SceneBuilder.CanvasWidth, fp.backgroundQuad.localScale.x, 4);
		Assert.Equal(1f, fp.backgroundQuad.localScale.y);
		AssertNoErrors();
	}

	[Fact]
	public void StickersArePlacedOutlinedFollowedAndDeleted()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		GeometryStickerManagerCS manager = scene.stickers;
		Program.Perform("click StickerTool");
		Program.Perform("click StickerSwatch/#0");
		Program.Perform("click StickerSwatch/#1");
		GameObject star = Sticker(scene, "Star"), ship = Sticker(scene, "Ship");
		Assert.Equal(2, manager.allActiveStickers.Count);
		Assert.Same(scene.fingerPainting.spawnedCamera.transform, star.transform.parent);
		Assert.Equal(new Vector3(5f, 5f, 5f), star.transform.localScale);
		Assert.Equal(LayerMask.NameToLayer("GeometryStickers"), star.layer);
		Assert.Same(ship, manager.activeStickerObject);
		Assert.Same(ship.transform, manager.outline.vectorObject.transform.parent);

		// The control sits at the active sticker's corner; its marker finds the reveal model there.
		Transform control = manager.activeStickerControl.transform;
		Assert.True(control.gameObject.activeInHierarchy);
		AssertNear(ScreenOf(scene, ship.GetComponent<Collider2D>().bounds.max), scene.uiCamera.WorldToScreenPoint(control.position), 0.5f);
		Assert.Equal(Color.green, scene.stickerPinchTwist.GetComponent<UISprite>().color);
		Vector3 onModel = GameObject.Find("StickerModel(Clone)").transform.position;
		AssertNear(scene.uiCamera.WorldToScreenPoint(control.position), scene.fingerPainting.spawnedCamera.WorldToScreenPoint(onModel), 0.5f);

		// A press on a sticker selects it; the delete button's press is a UI touch.
		Do("tap", ScreenOf(scene, star.transform.position));
		Assert.Same(star, manager.activeStickerObject);
		GameObject delete = control.Find("DeleteSticker").gameObject;
		UICamera.HostPress(delete, true);
		Assert.True(GeoStickerBackground.Instance.touchIsUI);
		UICamera.HostPress(delete, false);
		Do("tap", (Vector2)scene.uiCamera.WorldToScreenPoint(delete.transform.position));
		Assert.True(star == null);
		Assert.Equal(new[] { ship }, manager.allActiveStickers.ToArray());
		Assert.False(control.gameObject.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void StickerRulesSortOrderPinchClampTwistAndDragOffset()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		GeometryStickerManagerCS manager = scene.stickers;
		Program.Perform("click StickerTool");
		foreach (string i in new[] { "0", "1", "3" }) {
			Program.Perform("click StickerSwatch/#" + i);
		}
		GameObject star = Sticker(scene, "Star"), ship = Sticker(scene, "Ship"), heart = Sticker(scene, "Heart");
		Func<GameObject, int> order = s => s.GetComponent<SpriteRenderer>().sortingOrder;
		Assert.Equal(new[] { 3, 2, 1 }, new[] { order(heart), order(ship), order(star) });
		Do("tap", ScreenOf(scene, star.transform.position));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { order(star), order(heart), order(ship) });

		// A drag keeps the grab point under the finger.
		Vector2 grab = ScreenOf(scene, star.transform.position) + new Vector2(12f, -9f);
		Do("drag", grab, grab + new Vector2(-80f, 60f));
		AssertNear(grab + new Vector2(-80f - 12f, 60f + 9f), ScreenOf(scene, star.transform.position), 0.1f);

		// Pinches scale within scaleMin..scaleMax; a pinch's end rebuilds the outline; a twist turns.
		Vector2 away = new Vector2(384f, 1200f);
		Vectrosity.VectorLine outline = manager.outline;
		Do("pinch", away, new Vector2(100f, 600f));
		Assert.Equal(12f, star.transform.localScale.x);
		Assert.NotSame(outline, manager.outline);
		Do("pinch", away, new Vector2(600f, 50f));
		Assert.Equal(1f, star.transform.localScale.x);
		Do("pinch", away, new Vector2(100f, 200f));
		Assert.Equal(3f, star.transform.localScale.x, 3);
		for (int step = 0; step <= 10; step++) {
			Vector2 arm = Quaternion.Euler(0f, 0f, 3f * step) * new Vector3(150f, 0f, 0f);
			Host.SetTouch(0, away - arm);
			Host.SetTouch(1, away + arm);
			Host.Step();
		}
		Host.EndTouch(0);
		Host.EndTouch(1);
		Host.Step(2);
		Assert.Equal(30f, Mathf.DeltaAngle(0f, star.transform.eulerAngles.z), 1);
		AssertNoErrors();
	}

	[Fact]
	public void RevealModelIsSpawnedOnlyForPicturesThatEnableIt()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		FingerPainting fp = scene.fingerPainting;
		GameObject model = fp.spawned3DModel;
		Camera camera = fp.spawnedCamera;
		Assert.False(model.activeSelf);
		Assert.False(model.GetComponent<Renderer>().enabled);
		Assert.Same(camera, scene.stickers.stickerCamera);
		Assert.Equal(SceneBuilder.RevealWidth / 2f, camera.orthographicSize);
		// Its view is the canvas's rectangle on the screen (once the canvas is fitted to the screen,
		// which happens after the painting panel first shows).
		scene.paintingPanel.gameObject.SetActive(false);
		Host.Step();
		scene.paintingLoader.SetPictureId(fp.pictureId);
		model = fp.spawned3DModel;
		camera = fp.spawnedCamera;
		Bounds canvas = fp.GetComponent<Renderer>().bounds;
		AssertNear(scene.uiCamera.WorldToViewportPoint(canvas.min), new Vector2(camera.rect.xMin, camera.rect.yMin), 1e-4f);
		AssertNear(scene.uiCamera.WorldToViewportPoint(canvas.max), new Vector2(camera.rect.xMax, camera.rect.yMax), 1e-4f);
		Assert.Equal(new Vector3(1000f, 0f, -10f), camera.transform.position);
		Assert.Equal(5f, camera.nearClipPlane, 3);
		Assert.Equal(20f, camera.farClipPlane, 3);
		Assert.NotNull(GameObject.Find("RevealEffectCamera"));
		// The sticker tool wakes its sticker background.
		Program.Perform("click StickerSwatch/#0");
		Assert.True(model.activeSelf);

		// Leaving destroys it; a page without the effect spawns none.
		scene.paintingPanel.gameObject.SetActive(false);
		Host.Step();
		Assert.True(model == null && camera == null);
		scene.paintingLoader.SetPictureId(new ColouringManager.PictureId(SceneBuilder.PropertyGroup, "02"));
		Host.Step();
		Assert.True(fp.spawned3DModel == null);
		Assert.Null(GameObject.Find("RevealEffectCamera"));
		AssertNoErrors();
	}
}
