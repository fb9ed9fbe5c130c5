/*
 * Each test drives the app through action strings passed to Program.Perform and through Host
 * stepping. It then checks the saved files in the picture folder, the PlayerPrefs entries and the
 * scene objects. OpenPage starts a scene once and can reopen the page on the same scene, so one
 * test can go through several save rounds. Because nothing is rendered, Fill writes a colour into
 * a layer before saving and Pixel reads it back after loading. Pictures, Image and NoErrors read
 * the results back from the folder and the log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Saving a picture and the portfolio. The renderer is not rebuilt, so where a test
// needs pixels in the stroke or background layer it fills the layer as a render would.
public class SaveAndPortfolioTests
{
	/// <summary>
	/// The path is read again on every use, so it always follows the folder of the scene that is
	/// currently loaded.
	/// </summary>
	static string Folder { get { return ColouringManager.GetPictureFolderPath(); } }

	static string[] Pictures()
	{
		// An ordinal sort gives a fixed order that the array assertions rely on. For one stem this
		// gives stem.png, stem.xml, stem_background.png, SS_, TN_, because '.' sorts before '_'
		// and 'C' before 'S' before 'T'. A folder that does not exist yet gives an empty array.
		return Directory.Exists(Folder) ? Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
	}

	static void Do(params string[] actions)
	{
		// The actions run in the order given, so delays are written into the list as "wait"
		// actions.
		foreach (string action in actions) Program.Perform(action);
	}

	// The free page of the property group, open in the painting panel.
	static SceneBuilder OpenPage(SceneBuilder scene = null)
	{
		// Only without a scene does it build and load one and run four seconds of startup. An
		// existing scene is taken back to the page from wherever it is.
		if (scene == null) {
			scene = StartupTests.NewScene();
			scene.Load();
			Host.Run(4f);
		}
		// Clicks the property group and then the first line-art entry, waiting one second after
		// each.
		Do("click Cruise01", "wait 1", "click LineArtGrid/#0", "wait 1");
		Assert.True(scene.paintingPanel.gameObject.activeSelf);
		return scene;
	}

	static void PaintAndSave(string answer)
	{
		// The drag paints one stroke, Done asks, the answer is the name of the button to click,
		// and the wait lets the save finish.
		Do("drag 200 600 500 700", "click DoneButton", "click " + answer, "wait 1");
	}

	static void Fill(RenderTexture target, Color colour)
	{
		// Blitting a 1x1 texture stretches its single pixel over the whole target, so every pixel
		// gets the colour.
		Texture2D plain = new Texture2D(1, 1);
		plain.SetPixel(0, 0, colour);
		Graphics.Blit(plain, target);
	}

	static Color Pixel(Texture texture)
	{
		// A Texture2D is read directly. Anything else must be a RenderTexture, which is copied
		// through ReadPixels while it is active, and active is then set back to null.
		Texture2D copy = texture as Texture2D;
		if (copy == null) {
			RenderTexture.active = (RenderTexture)texture;
			copy = new Texture2D(texture.width, texture.height);
			copy.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
			RenderTexture.active = null;
		}
		// Samples the centre pixel, for example (2, 2) of a 4x4 image.
		return copy.GetPixel(texture.width / 2, texture.height / 2);
	}

	static Texture2D Image(string file)
	{
		// LoadImage replaces the 2x2 size with the file's own size, and the assertion fails the
		// test if the bytes are not an image.
		Texture2D tex = new Texture2D(2, 2);
		Assert.True(tex.LoadImage(File.ReadAllBytes(Path.Combine(Folder, file))));
		return tex;
	}

	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error:")); }

	[Fact]
	public void DoneAsksThenSavesAModifiedNewPicture()
	{
		SceneBuilder scene = OpenPage();
		// The done button slides in while a stroke is painted, and out once it ends.
		Host.SetTouch(0, new Vector2(200f, 600f));
		Host.Step();
		Host.SetTouch(0, new Vector2(500f, 700f));
		Host.Step(12);
		Assert.Equal(scene.doneButton.tween.to, scene.doneButton.transform.localPosition);
		Host.EndTouch(0);
		Host.Run(1.5f);
		Assert.Equal(scene.doneButton.tween.from, scene.doneButton.transform.localPosition);
		Assert.True(scene.colouringManager.isModified);

		// A modified new picture only brings up the question, and no file is written yet.
		Do("click DoneButton");
		Assert.True(scene.confirmSaveOverlay.activeSelf);
		Assert.Empty(Pictures());

		Transform drawer = scene.titlePanel.transform.Find("DrawerScroll");
		// The drawer is moved off zero so that the assertion after the save can show that it was
		// reset to y 0.
		drawer.localPosition = new Vector3(0f, 300f, 0f);
		Do("click Yes");
		Assert.False(scene.confirmSaveOverlay.activeSelf);
		// While saving, the saving panel shows and UICamera is disabled; both are reversed after
		// the wait.
		Assert.True(scene.titleScreen.SavingPanel.activeSelf);
		Assert.False(scene.uiCamera.GetComponent<UICamera>().enabled);
		Do("wait 1");
		Assert.True(scene.uiCamera.GetComponent<UICamera>().enabled);
		Assert.False(scene.paintingPanel.gameObject.activeSelf);
		Assert.False(scene.titleScreen.SavingPanel.activeSelf);
		Assert.Equal(0f, drawer.localPosition.y);
		// The four files are the PNG, the XML and the SS_ and TN_ JPGs, as the next test lists.
		Assert.Equal(4, Pictures().Length);
		// The title drawer was rebuilt with the new thumbnail.
		Assert.True(scene.titleScreen.portfolioDrawer.transform.parent.gameObject.activeSelf);
		// The thumbnail texture is named "TitleScreenThumbnail_" plus the TN_ file name.
		Assert.StartsWith("TitleScreenThumbnail_TN_Cruise01_01_", scene.titleScreen.portfolioDrawer.transform.GetChild(0).GetComponent<UITexture>().mainTexture.name);
		NoErrors();
	}

	[Fact]
	public void NothingIsSavedForAnUntouchedOrDroppedPicture()
	{
		SceneBuilder scene = OpenPage();
		// An untouched new picture goes straight on, unasked and unsaved.
		Do("click DoneButton");
		Assert.False(scene.confirmSaveOverlay.activeSelf);
		Assert.False(scene.titleScreen.SavingPanel.activeSelf);
		Do("wait 1");
		Assert.True(scene.titlePanel.gameObject.activeSelf);

		// Painted, but the user answers no.
		OpenPage(scene);
		PaintAndSave("No");
		Assert.True(scene.titlePanel.gameObject.activeSelf);
		Assert.Empty(Pictures());

		// Marked for saving but unmodified.
		scene.colouringManager.isModified = false;
		scene.colouringManager.saveImageOnDisable = true;
		scene.fingerPainting.OnDrawingComplete();
		Assert.Empty(Pictures());
		NoErrors();
	}

	[Fact]
	public void SaveWritesNamedPairsAndABackgroundOnlyWhenCustom()
	{
		SceneBuilder scene = OpenPage();
		PaintAndSave("Yes");
		string[] first = Pictures();
		string stem = Path.GetFileNameWithoutExtension(first.Single(f => f.EndsWith(".png")));
		// The stem is the page name, the page number "01" and a lowercase GUID in 8-4-4-4-12 hex
		// form, so each save gets a fresh name.
		Assert.Matches("^Cruise01_01_[0-9a-f]{8}(-[0-9a-f]{4}){3}-[0-9a-f]{12}$", stem);
		Assert.Equal(new[] { stem + ".png", stem + ".xml", "SS_" + stem + ".jpg", "TN_" + stem + ".jpg" }, first);
		// The default of 7 shows that -1 was actually stored for a picture without a custom
		// background.
		Assert.Equal(-1, PlayerPrefs.GetInt(stem + ".png_backgroundIndex", 7));
		Texture2D picture = Image(stem + ".png"), full = Image("SS_" + stem + ".jpg"), thumbnail = Image("TN_" + stem + ".jpg");
		Assert.Equal(new[] { 768, 1365 }, new[] { picture.width, picture.height });
		// The JPGs hold the visible band above the tool bar, in its aspect (1.519).
		Assert.Equal(new[] { 768, 1167 }, new[] { full.width, full.height });
		// The thumbnail is half of the full JPG: 768/2 = 384 and 1167/2 = 583.5, stored as 583.
		Assert.Equal(new[] { 384, 583 }, new[] { thumbnail.width, thumbnail.height });

		// A second drawing of the same page with a custom background and a stored index.
		OpenPage(scene);
		// The new background makes the picture custom. The layer is then filled blue, as a render
		// would, so the saved background has a known colour.
		scene.fingerPainting.ProcessNewBackground(new Texture2D(4, 4));
		Fill(scene.colouringManager.backgroundRenderTexture, Color.blue);
		scene.fingerPainting.backgroundIndex = 2;
		PaintAndSave("Yes");
		// Except drops the files of the first save, leaving the second save's files in Pictures
		// order.
		string[] second = Pictures().Except(first).ToArray();
		// Only the custom save writes a _background.png, so removing "_background" from its name
		// gives the new stem.
		string stem2 = Path.GetFileNameWithoutExtension(second.Single(f => f.EndsWith("_background.png"))).Replace("_background", "");
		Assert.NotEqual(stem, stem2);
		Assert.Equal(new[] { stem2 + ".png", stem2 + ".xml", stem2 + "_background.png", "SS_" + stem2 + ".jpg", "TN_" + stem2 + ".jpg" }, second);
		Assert.Equal(Color.blue, Pixel(Image(stem2 + "_background.png")));
		Assert.Equal(2, PlayerPrefs.GetInt(stem2 + ".png_backgroundIndex", 7));
		NoErrors();
	}

	[Fact]
	public void PortfolioListsThumbnailsNewestFirst()
	{
		SceneBuilder scene = StartupTests.NewScene();
		// The folder is filled before Load so that startup finds these files.
		Directory.CreateDirectory(Folder);
		DateTime start = new DateTime(2020, 1, 1);
		string[] names = { "Cruise01_01_a", "Cruise01_02_b", "Blank_01_c" };
		// The ages are minutes before start: a at -2, b at 0, c at -1, so newest first gives b, c,
		// a.
		int[] ages = { 2, 0, 1 };
		for (int i = 0; i < names.Length; i++) {
			foreach (string prefix in new[] { "SS_", "TN_" }) {
				string path = Path.Combine(Folder, prefix + names[i] + ".jpg");
				// Only the two JPGs are written, yet each page reports its stem plus ".png" as its
				// full file.
				File.WriteAllBytes(path, new Texture2D(8, 8).EncodeToJPG());
				File.SetLastWriteTime(path, start.AddMinutes(-ages[i]));
			}
		}
		scene.Load();
		Host.Run(4f);
		Do("click OpenPortfolio", "wait 1");
		PortfolioPage[] pages = scene.portfolioGallery.GetComponentsInChildren<PortfolioPage>();
		Assert.Equal(new[] { "Cruise01_02_b.png", "Blank_01_c.png", "Cruise01_01_a.png" }, pages.Select(p => p.pathToFullFile));
		Assert.Equal(Path.Combine(Folder, "TN_Cruise01_02_b.jpg"), scene.colouringManager.latestThumbnailPath);
		Assert.Same(pages[0].gameObject, scene.portfolioGallery.GetComponent<UICenterOnChild>().centeredObject);
		NoErrors();
	}

	[Fact]
	public void PortfolioPageLoadsItsThumbnailAndOffersGalleryPrintAndDelete()
	{
		SceneBuilder scene = OpenPage();
		PaintAndSave("Yes");
		string stem = Path.GetFileNameWithoutExtension(Pictures().Single(f => f.EndsWith(".png")));
		Do("click OpenPortfolio", "wait 1");
		PortfolioPage page = scene.portfolioGallery.GetComponentInChildren<PortfolioPage>();
		UITexture thumbnail = page.transform.Find("Thumbnail").GetComponent<UITexture>();
		Assert.Equal(384, thumbnail.mainTexture.width);
		// The widget height follows the thumbnail's aspect at width 400: 400 * 583 / 384 = 607.29,
		// truncated to 607.
		Assert.Equal((int)(400 * 583f / 384f), thumbnail.height);
		Assert.Equal(5, page.GetComponent<UITexture>().depth);

		// Scrolled far away it frees its thumbnail and leaves the front; back near the centre it loads again.
		UIScrollView scroll = page.GetComponentInParent<UIScrollView>();
		// Moving 3000 units puts the page far from the centre, and two steps let it react.
		scroll.MoveRelative(new Vector3(3000f, 0f, 0f));
		Host.Step(2);
		Assert.Same(scene.colouringManager.whiteTexture, thumbnail.mainTexture);
		Assert.Equal(0, page.GetComponent<UITexture>().depth);
		scroll.MoveRelative(new Vector3(-3000f, 0f, 0f));
		Host.Step(2);
		Assert.Equal(384, thumbnail.mainTexture.width);

		// The tab slides open and then shows its options.
		Do("click ClosedTab");
		Assert.True(page.openedTab.activeSelf);
		Assert.False(page.tabBack.transform.Find("Delete").gameObject.activeSelf);
		Do("wait 0.5");
		Assert.Equal(1f, page.tabBack.transform.localScale.x);
		Assert.True(page.tabBack.transform.Find("Delete").gameObject.activeSelf);

		Do("click SaveToGallery");
		string[] gallery = Directory.GetFiles(Path.Combine(Host.PersistentDataPath, "Gallery"));
		// The gallery copy has the same bytes as the SS_ JPG.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "SS_" + stem + ".jpg")), File.ReadAllBytes(gallery.Single()));
		Assert.True(page.savedOverlay.activeSelf);
		Do("wait 1.6");
		Assert.False(page.savedOverlay.activeSelf);

		Do("click Print");
		// The printed path is joined with "/", not with Path.Combine.
		Assert.Equal(new[] { Folder + "/SS_" + stem + ".jpg" }, NativeRecords.PrintedFiles);

		// Closing hides the options at once and the tab once it has shrunk.
		Do("click OpenedTab");
		Assert.True(page.closedTab.activeSelf);
		Assert.False(page.tabBack.transform.Find("Delete").gameObject.activeSelf);
		Do("wait 0.5");
		Assert.False(page.openedTab.activeSelf);
		Assert.Equal(0f, page.tabBack.transform.localScale.x);

		// Deleting removes every file of the picture, clears the latest thumbnail path and hides
		// the title drawer. The page object goes one frame later, as Unity destroys objects at the
		// end of the frame.
		Do("click ClosedTab", "wait 0.5", "click Delete");
		Assert.Empty(Pictures());
		Assert.Equal(string.Empty, scene.colouringManager.latestThumbnailPath);
		Assert.False(scene.titleScreen.portfolioDrawer.transform.parent.gameObject.activeSelf);
		Host.Step();
		Assert.Empty(scene.portfolioGallery.GetComponentsInChildren<PortfolioPage>());
		NoErrors();
	}

	[Fact]
	public void ReopenedDrawingCarriesItsStrokesStickersAndBackground()
	{
		SceneBuilder scene = OpenPage();
		// A folder holding Star.png is opened through WWW as the sticker bundle.
		string bundle = Path.Combine(Host.PersistentDataPath, "stickers");
		Directory.CreateDirectory(bundle);
		File.WriteAllBytes(Path.Combine(bundle, "Star.png"), new Texture2D(8, 8).EncodeToPNG());
		scene.stickers.stickerBundle = new WWW(bundle).assetBundle;
		scene.stickers.currentSpritePrefab = "Star";
		scene.stickers.PlaceSticker(new Vector3(0.25f, -0.5f, 1f));
		scene.stickers.activeStickerObject.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
		scene.fingerPainting.ProcessNewBackground(new Texture2D(4, 4));
		Fill(scene.colouringManager.backgroundRenderTexture, Color.blue);
		Do("drag 200 600 500 700");
		// The stroke layer is filled red after the drag, so the saved picture has a known colour.
		Fill(scene.colouringManager.strokeRenderTextureStatic, Color.red);
		Do("click DoneButton", "click Yes", "wait 1");
		string stem = Path.GetFileNameWithoutExtension(Pictures().Single(f => f.EndsWith("_background.png"))).Replace("_background", "");
		Assert.Null(scene.stickers.activeStickerObject);
		Assert.Empty(scene.stickers.allActiveStickers);
		// rz may come out as 30 or with float noise such as 30.0001, and sx 5 is the sticker's
		// scale.
		Assert.Matches("<sticker name=\"Star\" tx=\"0.25\" ty=\"-0.5\" tz=\"1\" rz=\"30(\\.0+\\d)?\" sx=\"5\" />", File.ReadAllText(Path.Combine(Folder, stem + ".xml")));

		// Clearing the red shows that reopening restores the strokes from the file, not from what
		// was left in the layer.
		Fill(scene.colouringManager.strokeRenderTextureStatic, Color.clear);
		// Only log lines written after this count are searched for the music message.
		int logged = Host.Log.Count;
		Do("click OpenPortfolio", "wait 1", "click PortfolioGrid/#0", "wait 1");
		Assert.True(scene.paintingPanel.gameObject.activeSelf);
		Assert.False(scene.titlePanel.gameObject.activeSelf);
		Assert.Contains("Change the music to Cruise01", Host.Log.Skip(logged));
		Assert.Equal(Color.red, Pixel(scene.colouringManager.strokeRenderTextureStatic));
		Assert.Equal(Color.blue, Pixel(scene.fingerPainting.GetComponent<Renderer>().material.GetTexture("_BackgroundTex")));
		Assert.True(scene.fingerPainting.customBackground);
		GameObject sticker = scene.stickers.allActiveStickers.Single();
		Assert.Equal("Star", sticker.name);
		Assert.True(Vector3.Distance(new Vector3(0.25f, -0.5f, 1f), sticker.transform.position) < 1e-4f);
		Assert.Equal(30f, sticker.transform.rotation.eulerAngles.z, 3);
		Assert.Equal(5f, sticker.transform.localScale.x);

		// A reopened drawing is saved again under its own name, unasked.
		Do("click DoneButton");
		Assert.False(scene.confirmSaveOverlay.activeSelf);
		Do("wait 1");
		Assert.Contains(stem + ".png", Pictures());
		// Saving again overwrites the same five files of the custom picture instead of adding a
		// new set.
		Assert.Equal(5, Pictures().Length);
		NoErrors();
	}
}
