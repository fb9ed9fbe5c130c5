/*
 * Drives the title screen, category pages, locked pages and the blank canvas through a simulated
 * host and checks the resulting scene. Each test builds a scene from StartupTests.NewScene and
 * advances simulated time with Host.Run; most also send scripted input strings through
 * Program.Perform. Assertions read scene objects and the sounds collected in Host.SoundsPlayed.
 * Saved thumbnails live in the real picture folder, so the drawer test writes its files after
 * creating the scene but before Load, which is when the title screen reads them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The title screen, choosing a category, opening a page and the blank canvas.
public class PagesTests
{
	/// <summary>
	/// True if any recorded clip has this name; tests that care about a sound playing only once
	/// count the clips instead.
	/// </summary>
	static bool Played(string clip)
	{
		return Host.SoundsPlayed.Any(c => c.name == clip);
	}

	/// <summary>
	/// The four simulated seconds let the title's start-up run, so the greeting has played by the
	/// time the caller asserts on it.
	/// </summary>
	static SceneBuilder StartAtTitle()
	{
		SceneBuilder scene = StartupTests.NewScene();
		scene.Load();
		Host.Run(4f);
		return scene;
	}

	/// <summary>
	/// Writes a blank JPG of the given size and then sets its write time; the drawer orders by this
	/// time and sizes each slot from the width and height.
	/// </summary>
	static void SaveThumbnail(string name, int width, int height, DateTime written)
	{
		// File.WriteAllBytes does not create folders, so the folder is made first.
		Directory.CreateDirectory(ColouringManager.GetPictureFolderPath());
		string path = ColouringManager.GetPictureFolderPath() + "/" + name;
		File.WriteAllBytes(path, new Texture2D(width, height).EncodeToJPG());
		// Writing the file stamps it with the current time, so the chosen time has to be set
		// afterwards.
		File.SetLastWriteTime(path, written);
	}

	[Fact]
	public void TitleGreetsPromptsOnceAndHidesAnEmptyDrawer()
	{
		SceneBuilder scene = StartAtTitle();
		Assert.True(Played("Greeting"));
		// With no saved pictures, the drawer's parent, the nav bar's collider and its first child
		// all stay off.
		Assert.False(scene.titleScreen.portfolioDrawer.transform.parent.gameObject.activeSelf);
		Assert.False(scene.titleScreen.navBar.GetComponent<Collider>().enabled);
		Assert.False(scene.titleScreen.navBar.transform.GetChild(0).gameObject.activeSelf);

		// About six seconds after the title, the idle prompt plays exactly once; another six
		// seconds does not repeat it.
		Host.Run(6f);
		Assert.Equal(1, Host.SoundsPlayed.Count(c => c.name == "IdlePrompt"));
		Host.Run(6f);
		Assert.Equal(1, Host.SoundsPlayed.Count(c => c.name == "IdlePrompt"));
	}

	[Fact]
	public void OverridingTheIdlePromptKeepsItSilent()
	{
		StartAtTitle();
		Program.Perform("click IdlePromptOverride");
		Host.Run(6f);
		Assert.False(Played("IdlePrompt"));
	}

	[Fact]
	public void DrawerShowsTheThreeNewestThumbnailsByAspect()
	{
		// The scene is created without loading so the thumbnails are on disk before the title
		// scans the folder.
		SceneBuilder scene = StartupTests.NewScene();
		DateTime now = DateTime.Now;
		// Ages of 1, 2, 3 and 4 hours make the newest three wide, tall and square, in that order,
		// and leave TN_oldest out.
		SaveThumbnail("TN_oldest.jpg", 10, 10, now.AddHours(-4));
		SaveThumbnail("TN_wide.jpg", 20, 10, now.AddHours(-1));
		SaveThumbnail("TN_tall.jpg", 10, 20, now.AddHours(-2));
		SaveThumbnail("TN_square.jpg", 10, 10, now.AddHours(-3));
		scene.Load();
		Host.Run(4f);

		Transform drawer = scene.titleScreen.portfolioDrawer.transform;
		Assert.True(drawer.parent.gameObject.activeSelf);
		Assert.True(scene.titleScreen.navBar.GetComponent<Collider>().enabled);
		Assert.True(scene.titleScreen.navBar.transform.GetChild(0).gameObject.activeSelf);
		string[] shown = new string[3];
		for (int i = 0; i < 3; i++) {
			shown[i] = drawer.GetChild(i).GetComponent<UITexture>().material.mainTexture.name;
		}
		Assert.Equal(new[] { "TitleScreenThumbnail_TN_wide.jpg", "TitleScreenThumbnail_TN_tall.jpg", "TitleScreenThumbnail_TN_square.jpg" }, shown);
		// Each height is 200 times the image height over its width: 20x10 gives 100, 10x20 gives
		// 400 and 10x10 gives 200.
		Assert.Equal(new[] { 100, 400, 200 }, new[] { 0, 1, 2 }.Select(i => drawer.GetChild(i).GetComponent<UITexture>().height).ToArray());

		// A newly saved picture rebuilds the drawer, newest first.
		foreach (string action in new[] { "click Cruise01", "wait 1", "click LineArtGrid/#0", "wait 1", "drag 200 600 500 700", "click DoneButton", "click Yes", "wait 1" }) {
			// Opens the free Cruise01 page, paints one stroke and confirms saving, which writes a
			// new thumbnail.
			Program.Perform(action);
		}
		// The new picture takes slot 0 under a name that starts with its page id, and the previous
		// newest moves to slot 1.
		Assert.StartsWith("TitleScreenThumbnail_TN_Cruise01_01_", drawer.GetChild(0).GetComponent<UITexture>().material.mainTexture.name);
		Assert.Equal("TitleScreenThumbnail_TN_wide.jpg", drawer.GetChild(1).GetComponent<UITexture>().material.mainTexture.name);
	}

	[Fact]
	public void CategoryListsItsPagesWithOnlyTheFirstFree()
	{
		SceneBuilder scene = StartAtTitle();
		Program.Perform("click Cruise01");
		// Three seconds are enough for the category bundle to load and for its music to reach full
		// volume.
		Host.Run(3f);

		Assert.NotNull(scene.colouringManager.loadedBundle);
		LineArtSelection[] pages = scene.lineArtSetup.GetComponentsInChildren<LineArtSelection>();
		Assert.Equal(2, pages.Length);
		// Only the first page has its lock icon hidden.
		Assert.Equal(new[] { false, true }, pages.Select(p => p.lockIcon.enabled).ToArray());
		Assert.Equal("Cruise01_01_lineartAA", pages[0].lineart.material.mainTexture.name);
		Assert.Equal("Cruise01Logo", scene.lineArtSetup.logo.mainTexture.name);
		Assert.Equal(new Color(0.2f, 0.4f, 0.8f), scene.lineArtSetup.background.color);
		Assert.NotEqual(pages[0].transform.localPosition, pages[1].transform.localPosition);
		AudioSource musicSource = scene.music.GetComponent<AudioSource>();
		Assert.Equal("Cruise01Music", musicSource.clip.name);
		Assert.Equal(scene.music.maxVolume, musicSource.volume, 2);
	}

	[Fact]
	public void FreePageOpensInThePaintingPanel()
	{
		SceneBuilder scene = StartAtTitle();
		bool raised = false;
		// The handler is added before the click and removed straight after, so the static event
		// does not keep it for later tests.
		FingerPainting.NewPictureSelectedHandler onNewPicture = () => raised = true;
		FingerPainting.NewPicture += onNewPicture;
		Program.Perform("click Cruise01");
		Program.Perform("click LineArtGrid/#0");
		Host.Run(1f);
		FingerPainting.NewPicture -= onNewPicture;

		Assert.True(raised);
		Assert.True(scene.paintingPanel.gameObject.activeInHierarchy);
		Assert.False(scene.titlePanel.gameObject.activeSelf);
		Assert.Equal("Cruise01_01", scene.fingerPainting.pictureId.ToString());
		Assert.Equal("Cruise01_01_lineartAA", scene.fingerPainting.lineOverlayQuad.GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal("Cruise01_01_RegionCalc", scene.fingerPainting.regionMapSourceTex.name);
		Assert.Equal("Cruise01_01_bkg", scene.fingerPainting.backgroundVisibilityMask.name);
		Assert.Equal(-1, scene.fingerPainting.backgroundIndex);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));

		// The painting panel's picture button opens its free page afresh, under a new file name.
		string firstFileName = scene.fingerPainting.savedFileName;
		Program.Perform("click NextPicture");
		Assert.Equal("Cruise01_01", scene.fingerPainting.pictureId.ToString());
		// Same page id but a different saved file name, so the new picture does not overwrite the
		// first.
		Assert.NotEqual(firstFileName, scene.fingerPainting.savedFileName);
	}

	[Fact]
	public void LockedPagePlaysItsDialogOnceAndOpensTheStore()
	{
		SceneBuilder scene = StartAtTitle();
		Program.Perform("click Cruise01");
		Program.Perform("click LineArtGrid/#1");
		Host.Run(1f);
		// The test takes the store panel sitting at its local origin as the sign that the store is
		// open, with painting not started.
		Assert.Equal(Vector3.zero, scene.storePanel.transform.localPosition);
		Assert.False(scene.paintingPanel.gameObject.activeSelf);

		Program.Perform("click CloseStore");
		Program.Perform("click LineArtGrid/#1");
		// The second tap on the locked page, after the store is closed, does not play the
		// LockedPage clip again.
		Assert.Equal(1, Host.SoundsPlayed.Count(c => c.name == "LockedPage"));
	}

	[Fact]
	public void BlankCanvasOpensTheBlankPage()
	{
		SceneBuilder scene = StartAtTitle();
		Program.Perform("click BlankCanvas");
		Host.Run(1f);
		Assert.Equal("Blank_01", scene.fingerPainting.pictureId.ToString());
		Assert.True(scene.paintingPanel.gameObject.activeSelf);
		Assert.False(scene.titlePanel.gameObject.activeSelf);
	}
}
