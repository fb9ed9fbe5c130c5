/*
 * Drives the whole start-up scene through text commands: each test builds a fresh scene with
 * StartupTests.NewScene, loads it and runs it to the title, then feeds actions such as click,
 * wait, slide, key and answer to Program.Perform. The assertions read panels, audio sources, saved
 * preferences and the records that Host, EtceteraAndroid, Analytics and NativeRecords keep of
 * sounds, URLs, alerts, native calls and movies. Some tests build a second scene from
 * Host.PersistentDataPath to check what survives a new start. Tests that change the platform or
 * reachability set them back to fixed values in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Sound and music settings, menus, links and promotion, and the stylus.
public class MenusTests
{
	/// <summary>
	/// Builds a fresh scene, runs beforeLoad between building and loading so preferences it sets
	/// are read at start, then runs 4 s, past the 3.8 s by which another test finds the splash
	/// gone.
	/// </summary>
	static SceneBuilder AtTitle(Action beforeLoad = null)
	{
		SceneBuilder scene = StartupTests.NewScene();
		if (beforeLoad != null) beforeLoad();
		scene.Load();
		Host.Run(4f);
		return scene;
	}

	/// <summary>
	/// Hands each command string to Program.Perform in the given order.
	/// </summary>
	static void Do(params string[] actions)
	{
		foreach (string action in actions) {
			Program.Perform(action);
		}
	}

	/// <summary>
	/// Counts plays of a clip over the whole run so far, not just since the last action.
	/// </summary>
	static int Played(string clip)
	{
		return Host.SoundsPlayed.Count(c => c.name == clip);
	}

	/// <summary>
	/// GameObject.Find also takes a path such as MusicSlider/Status; if nothing matches, the call
	/// on the null result throws.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void MusicFollowsTheSavedSettingsAndTheSettingsScreen()
	{
		// Three keys read at start: Sound ends up as the music source's volume, a musicVolume of 0
		// mutes it, and soundVolume sets NGUI's sound volume.
		SceneBuilder scene = AtTitle(() => {
			PlayerPrefs.SetFloat("Sound", 0.5f);
			PlayerPrefs.SetFloat("musicVolume", 0f);
			PlayerPrefs.SetFloat("soundVolume", 0.8f);
		});
		AudioSource music = scene.music.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop && music.mute);
		Assert.Equal("TitleMusic", music.clip.name);
		Assert.Equal(0.5f, music.volume);
		Assert.Equal(0.8f, NGUITools.soundVolume);

		// Sliding music to 1 unmutes it and sliding sound to 0 silences NGUI sounds; the music
		// button then mutes again.
		Do("click SettingsButton", "wait 1", "slide MusicSlider 1", "slide SoundSlider 0");
		Assert.False(music.mute);
		Assert.Equal(0f, NGUITools.soundVolume);
		Do("click MusicButton");
		Assert.True(music.mute);

		// The popup takes the saved volumes, so with the sound saved off its chime is silent; then its checkboxes rule.
		UICamera.HostClick(GameObject.Find("VolumeButton"));
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(PlayerPrefs.GetFloat("musicVolume", 1f) * SetAudioVolume.globalMusicVolumeModifier, music.volume);
		Assert.Equal(0, Played("PopupChime"));
		// One frame later the popup's checkboxes take over: full sound, and music at the global
		// modifier alone.
		Host.Step();
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.Equal(SetAudioVolume.globalMusicVolumeModifier, music.volume);
		// Switched off, neither SoundOn nor CheckOff plays; switched back on, SoundOn and CheckOn
		// each play once.
		Do("click SoundCheckbox", "click MusicCheckbox");
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(0f, music.volume);
		Assert.Equal(0, Played("SoundOn") + Played("CheckOff"));
		Do("click SoundCheckbox", "click MusicCheckbox");
		Assert.Equal(SetAudioVolume.globalMusicVolumeModifier, music.volume);
		Assert.Equal(1, Played("SoundOn"));
		Assert.Equal(1, Played("CheckOn"));
		Do("click OK");
		Assert.Null(GameObject.Find("VolumePopup"));

		// Another music fades in; the help's dialog keeps its limit of three however it is clicked.
		Do("click MusicChoice", "wait 2.5", "uidrag HelpButton 0 0", "click HelpButton", "click HelpButton");
		Assert.Equal("BlankMusic", music.clip.name);
		Assert.True(music.isPlaying);
		// Played counts across the whole test, so this three would include any earlier plays of
		// the help sound.
		Assert.Equal(3, Played("SettingsHelp"));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));
	}

	[Fact]
	public void SlidersShowOnOnlyAtExactlyOne()
	{
		// A saved sound volume of 0.99 is not 1, so the sound slider shows OFF in red, pivoted
		// left at x −10, while the music slider, with nothing saved for it here, shows ON in
		// green, pivoted right at x 10.
		SceneBuilder scene = AtTitle(() => PlayerPrefs.SetFloat("soundVolume", 0.99f));
		Do("click SettingsButton", "wait 1");
		UILabel musicStatus = Find<UILabel>("MusicSlider/Status"), soundStatus = Find<UILabel>("SoundSlider/Status");
		Assert.Equal("ON", musicStatus.text);
		Assert.Equal(Color.green, Find<UISprite>("MusicSlider").color);
		Assert.Equal(UIWidget.Pivot.Right, musicStatus.pivot);
		Assert.Equal(new Vector3(10f, -7f, 0f), musicStatus.transform.localPosition);
		Assert.Equal("OFF", soundStatus.text);
		Assert.Equal(Color.red, Find<UISprite>("SoundSlider").color);
		Assert.Equal(UIWidget.Pivot.Left, soundStatus.pivot);
		Assert.Equal(new Vector3(-10f, -7f, 0f), soundStatus.transform.localPosition);

		// Half volume shows OFF, is saved under musicVolume and mutes the music.
		Do("slide MusicSlider 0.5");
		Assert.Equal("OFF", musicStatus.text);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume", 1f));
		Assert.True(scene.music.GetComponent<AudioSource>().mute);
		Do("slide SoundSlider 1");
		Assert.Equal("ON", soundStatus.text);
		Assert.Equal(UIWidget.Pivot.Right, soundStatus.pivot);

		// Shown again, a slider restores the saved value.
		Do("click BackButton", "click SettingsButton", "wait 1");
		Assert.Equal(0.5f, Find<UISlider>("MusicSlider").value);
		Assert.Equal("OFF", musicStatus.text);
	}

	[Fact]
	public void MenusGoForwardAndBackAndQuitFromTheMainMenu()
	{
		SceneBuilder scene = StartupTests.NewScene();
		scene.Load();
		// Run 3.8 s rather than AtTitle's 4 s.
		Host.Run(3.8f);
		// The drawer's tab has shown and taken the splash before its own timer.
		Assert.True(scene.splashPanel == null);
		Assert.Contains("showing tab", Host.Log);
		Assert.True(scene.drawer.AtMainMenu());

		// Tab opens settings with a 0.5 s transition during which the UI camera is off and a click
		// on the settings button is refused.
		Do("key Tab");
		Assert.False(UICamera.HostClick(GameObject.Find("SettingsButton")));
		Assert.False(scene.uiCamera.GetComponent<UICamera>().enabled);
		Do("wait 0.5");
		Assert.True(scene.uiCamera.GetComponent<UICamera>().enabled);
		Assert.True(scene.settingsPanel.gameObject.activeSelf);
		Assert.False(scene.titlePanel.gameObject.activeSelf);
		// While settings is open the store's key binding accepts the override; going back clears
		// it.
		Assert.True(scene.store.storeKeyBinding.acceptOverride);

		// The Back key is the settings' alone: it goes back, and asks nothing.
		Do("key Escape");
		Assert.True(scene.titlePanel.gameObject.activeSelf);
		Assert.False(scene.settingsPanel.gameObject.activeSelf);
		Assert.False(scene.store.storeKeyBinding.acceptOverride);
		Assert.Empty(EtceteraAndroid.Alerts);

		Do("click InfoButton");
		Assert.True(scene.titlePanel.gameObject.activeSelf && scene.infoPanel.gameObject.activeSelf);
		// At the title with info closed, Escape asks to quit and Yes requests it.
		Do("click CloseInfo", "key Escape", "answer Yes");
		Assert.False(scene.infoPanel.gameObject.activeSelf);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void HistoryIsPushedPoppedAndCleared()
	{
		SceneBuilder scene = AtTitle();
		// Entries already in the history after start-up are skipped, so only the clicks' own
		// pushes are compared.
		int start = NGUISwitchMenu.panelHistory.Count;
		Do("click SettingsButton", "wait 1", "click ParentsButton");
		Assert.Equal(new[] { scene.titlePanel, scene.settingsPanel }, NGUISwitchMenu.panelHistory.Skip(start));
		Do("click BackButton");
		Assert.Equal(new[] { scene.titlePanel }, NGUISwitchMenu.panelHistory.Skip(start));
		Assert.True(scene.settingsPanel.gameObject.activeSelf);
		Do("click ParentsButton");
		Assert.False(scene.drawer.AtMainMenu());
		// Home empties the whole history, start-up entries too, and leaves only the title showing.
		Do("click HomeButton");
		Assert.Empty(NGUISwitchMenu.panelHistory);
		Assert.True(scene.titlePanel.gameObject.activeSelf);
		Assert.False(scene.settingsPanel.gameObject.activeSelf || scene.parentsPanel.gameObject.activeSelf);

		// A panel opened over the title leaves it showing; back pops the title from the history.
		Do("click InfoButton");
		Assert.Equal(new[] { scene.titlePanel }, NGUISwitchMenu.panelHistory);
		Do("click CloseInfo");
		Assert.Empty(NGUISwitchMenu.panelHistory);
	}

	[Fact]
	public void SmallButtonsSpawnShowAndRemove()
	{
		SceneBuilder scene = AtTitle();
		// Dismiss removes the Notice child from the parents panel.
		Do("click SettingsButton", "wait 1", "click ParentsButton", "click Dismiss");
		Assert.Null(scene.parentsPanel.transform.Find("Notice"));

		// The offer spawns the registered prefab with the unlock image; closing the image removes it all.
		Do("click StylusOfferButton");
		Transform offer = scene.parentsPanel.transform.Find("StylusOffer");
		Assert.Equal(1, offer.childCount);
		Assert.Equal("UnlockTexture", offer.GetComponentInChildren<UnlockOverlay>().GetComponent<UITexture>().mainTexture.name);
		// Closing the image removes the spawned child and deactivates the offer; a second click
		// spawns one child again, not a second beside it.
		Do("click CloseUnlock");
		Assert.Equal(0, offer.childCount);
		Assert.False(offer.gameObject.activeSelf);
		Do("click StylusOfferButton");
		Assert.Equal(1, offer.childCount);

		// More Apps toggles: the second click removes what the first created.
		Do("click MoreAppsButton");
		Assert.True(GameObject.Find("MoreApps") != null);
		Do("click MoreAppsButton");
		Assert.Null(GameObject.Find("MoreApps"));
		// Loading a level requests the current level's name and leaves no panel active.
		Do("click LoadLevelButton");
		Assert.Equal(new[] { Application.loadedLevelName }, Host.LevelRequests);
		Assert.Empty(Program.ActivePanels());
	}

	[Fact]
	public void PaintingPanelScrollsAndExits()
	{
		SceneBuilder scene = AtTitle();
		Do("click BlankCanvas", "wait 0.6");
		// Pre-rolled: the view's centre is 0.3 of the way from 100 to 900 over the tools' 1200.
		Assert.Equal(340f, scene.mainTools.GetComponent<UIPanel>().clipOffset.x, 2);
		Transform swatches = scene.paintingPanel.transform.Find("SwatchScroll");
		float least = 0f;
		// Over 60 frames the swatches reach x = −300 and come back to 0; least starts at 0, so
		// only movement to the left is recorded.
		for (int i = 0; i < 60; i++, Host.Step()) {
			least = Mathf.Min(least, swatches.localPosition.x);
		}
		Assert.Equal(-300f, least, 2);
		Assert.Equal(0f, swatches.localPosition.x, 2);

		// Held for ten frames, an arrow steps the bar once an interval.
		UIScrollBar bar = scene.mainTools.horizontalScrollBar as UIScrollBar;
		Assert.False(Find<UISprite>("MainToolsLeft/Arrow").enabled);
		// The left arrow is hidden at the start of the bar and shown once the right arrow has
		// moved the bar to 0.1.
		Do("uidrag MainToolsRight 0 0");
		Assert.Equal(0.1f, bar.scrollValue, 3);
		Assert.True(Find<UISprite>("MainToolsLeft/Arrow").enabled);

		// Release returns true for the Exit button; the level request appears after one step.
		Assert.True(EasyButton.Release("Exit"));
		Host.Step();
		Assert.Equal(new[] { "StartMenu" }, Host.LevelRequests);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));
	}

	[Fact]
	public void LinksAskLogAndOpen()
	{
		// A new folder under the temp path for each run; the XML lists two ads, the first pointing
		// at the 8×2 icon written there.
		string folder = Path.Combine(Path.GetTempPath(), "colouring-tests", Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		string icon = Path.Combine(folder, "icon.png");
		File.WriteAllBytes(icon, new Texture2D(8, 2).EncodeToPNG());
		File.WriteAllText(Path.Combine(folder, "ads.xml"), "<Ads><Ad icon=\"file://" + icon + "\" link=\"market://details?id=other\"/><Ad icon=\"x\" link=\"y\"/></Ads>");
		SceneBuilder scene = AtTitle();
		// Set after start-up and before the cross-sell opens, so this list is the one it loads.
		scene.crossSell.xmlLinkHD = Path.Combine(folder, "ads.xml");
		Do("click SettingsButton", "wait 1", "click ParentsButton");
		try {
			// Carrier data counts as reachable for the website; reachability goes back to none
			// even if a step throws.
			Host.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			Do("click WebsiteButton", "answer Yes");
		}
		finally {
			Host.InternetReachability = NetworkReachability.NotReachable;
		}
		Do("click NewsletterButton", "click MoreAppsButton", "wait 0.5", "click CrossSell", "click MoreAppsStore", "answer Yes");
		Assert.Equal(new[] { "http://www.example.com/", "market://details?id=air.example.colouringapp", "market://details?id=other" }, Host.OpenedUrls);
		// A width of 8 shows the texture was loaded from the written icon.
		Assert.Equal(8, scene.crossSell.GetComponent<UITexture>().mainTexture.width);
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", Host.AndroidCalls);
		// The first event is skipped; the next two are the website and newsletter clicks, and the
		// last comes from the ad.
		Assert.Equal(new[] { "DMOAnalyticsGameAction(parents, website, , )", "DMOAnalyticsGameAction(parents, newsletter, , )" }, Analytics.Events.Skip(1).Take(2));
		Assert.StartsWith("ELVOFENAnalyticsAdAction(", Analytics.Events.Last());

		// The review prompt appears between 1 and 1.3 s after the click, and by then the rate
		// prompt object is gone.
		Do("click RateButton", "wait 1");
		Assert.Empty(EtceteraAndroid.ReviewPrompts);
		Do("wait 0.3");
		Assert.Single(EtceteraAndroid.ReviewPrompts);
		Assert.Null(scene.parentsPanel.transform.Find("RatePrompt"));

		Do("click HomeButton", "click InfoButton");
		Assert.Equal("Android 1.0", Find<UILabel>("Version").text);
		Do("click MovieButton");
		Assert.Equal(new[] { "HowToPaint.mp4" }, Host.Movies);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));
	}

	[Fact]
	public void NoNetworkAlertsAndStopsAndNoAnswerOpensNothing()
	{
		SceneBuilder scene = AtTitle();
		// With no reachability set, the network check fails.
		Assert.False(ShowWebsiteOnClick.isNetworkAvailable());
		Do("answer OK", "click SettingsButton", "wait 1", "click ParentsButton", "click WebsiteButton");
		// Exactly one alert, the missing-internet one.
		Assert.Equal("Internet not available", EtceteraAndroid.Alerts.Single().title);
		Do("answer OK");
		try {
			Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Assert.True(ShowWebsiteOnClick.isNetworkAvailable());
			Assert.Empty(EtceteraAndroid.Alerts);
			// With the network up no alert shows, and answering No opens nothing.
			Do("click WebsiteButton", "answer No");
		}
		finally {
			Host.InternetReachability = NetworkReachability.NotReachable;
		}
		Assert.Empty(Host.OpenedUrls);

		// The cross-sell without a server: the default icon and link.
		Do("click MoreAppsButton", "wait 0.5", "click CrossSell");
		Assert.Equal("CrossSellIcon", scene.crossSell.GetComponent<UITexture>().mainTexture.name);
		Assert.Equal(new[] { "market://details?id=com.example.moreapps" }, Host.OpenedUrls);
	}

	[Fact]
	public void OnceInALifetimeLogsOnlyOnceAcrossStarts()
	{
		SceneBuilder scene = AtTitle();
		// Two newsletter clicks log one event, while two website clicks log two, even though each
		// website step is only answered OK.
		Do("click SettingsButton", "wait 1", "click ParentsButton", "click NewsletterButton", "click NewsletterButton", "click WebsiteButton", "answer OK", "click WebsiteButton", "answer OK");
		Assert.Equal(1, Analytics.Events.Count(e => e.Contains("newsletter")));
		Assert.Equal(2, Analytics.Events.Count(e => e.Contains("website")));

		// A new start from the same persistent data path.
		new SceneBuilder(Host.PersistentDataPath).Load();
		Host.Run(4f);
		Do("click SettingsButton", "wait 1", "click ParentsButton", "click NewsletterButton");
		// After the new start the list has no newsletter event from before, and the saved
		// once-only mark keeps this click from adding one; one URL is opened.
		Assert.Empty(Analytics.Events.Where(e => e.Contains("newsletter")));
		Assert.Single(Host.OpenedUrls);
	}

	[Fact]
	public void StylusCommandsAndKeysDriveTheTools()
	{
		SceneBuilder scene = AtTitle();
		// On Android the handler object is built at start but the native listener is not started.
		Assert.Contains("new com.android_stylus.StylusHandler()", Host.AndroidCalls);
		Assert.Equal(0, NativeRecords.StylusListenerStarts);
		Do("click BlankCanvas", "wait 1");
		// Thickness moves the brush size slider, by a quarter a press, and so the brush size scale.
		GameObject.Find("Stylus").SendMessage("StylusInputReceived", "2:1");
		Assert.Equal(0.5f, scene.stylus.brushSizeSlider.value);
		Assert.Equal(0.5f, scene.fingerPainting.currentBrushSizeScale);
		// 0.5 + 0.25 = 0.75.
		scene.stylus.StylusInputReceived("1:0");
		Assert.Equal(0.75f, scene.stylus.brushSizeSlider.value);
		scene.stylus.StylusInputReceived("3:0");
		Assert.Same(scene.fingerPainting.glueTrailBrush.Brush, scene.fingerPainting.currentActiveBrush);
		Assert.Same(scene.fingerPainting.glueTrailBrush.transform, scene.stylus.currentTool);
		scene.stylus.StylusInputReceived("3:1");
		Assert.Same(scene.fingerPainting.defaultBrushButton.transform, scene.stylus.currentTool);

		// The magic tool cycles its brushes from the second; the eraser caches the tool and gives it back.
		scene.stylus.StylusInputReceived("5:0");
		Assert.Equal("Magic1", scene.stylus.currentMagicTool.name);
		scene.stylus.StylusInputReceived("5:0");
		Assert.Equal("Magic2", scene.stylus.currentMagicTool.name);
		Assert.Same(scene.stylus.currentMagicTool.GetComponent<ButtonSetBrushSize>().Brush, scene.fingerPainting.currentActiveBrush);
		scene.stylus.StylusInputReceived("6:0");
		Assert.True(scene.fingerPainting.currentActiveBrush.isEraser);
		scene.stylus.StylusInputReceived("4:0");
		Assert.Same(scene.fingerPainting.magicPaintingButton.Brush, scene.fingerPainting.currentActiveBrush);
		scene.stylus.StylusInputReceived("0:3");
		// Messages are numbers split by a colon; "0:3" goes through, while text with no number
		// throws FormatException.
		Assert.Throws<FormatException>(() => scene.stylus.StylusInputReceived("thicker"));

		// The keys: R is up four presses (the slider ends at 1), F down four, X two tools on.
		Do("key R");
		Assert.Equal(1f, scene.stylus.brushSizeSlider.value);
		Do("key F", "key X");
		Assert.Equal(0f, scene.stylus.brushSizeSlider.value);
		// At slider 0 the brush scale is 0.2, not 0, while at slider 0.5 it was 0.5.
		Assert.Equal(0.2f, scene.fingerPainting.currentBrushSizeScale);
		Assert.Same(scene.fingerPainting.glueTrailBrush.transform, scene.stylus.currentTool);
		Do("key N");
		Assert.True(scene.fingerPainting.currentActiveBrush.isEraser);
		Do("key B");
		Assert.Same(scene.fingerPainting.glueTrailBrush.Brush, scene.fingerPainting.currentActiveBrush);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));

		// The example has no stylus: its power-on, as a message or a key, unlocks nothing.
		Do("send Stylus StylusInputReceived 7:0", "key P");
		Assert.False(scene.store.isPurchased(StoreIAPManager.IAP.buyAll));
		Assert.Equal(0, PlayerPrefs.GetInt("StylusUnlock", 0));
	}

	[Fact]
	public void PoweredOnStylusShowsTheUnlockOnceAndUnlocks()
	{
		SceneBuilder scene = AtTitle();
		Assert.False(scene.store.isPurchased(StoreIAPManager.IAP.buyAll));
		Do("click BlankCanvas", "wait 1");
		// Power-on shows the unlock overlay with a texture and marks buy-all purchased.
		scene.stylus.StylusInputReceived("7:0");
		Transform overlay = scene.paintingPanel.transform.Find("StylusUnlockOverlay");
		Assert.True(overlay.gameObject.activeSelf);
		Assert.NotNull(overlay.GetComponentInChildren<UnlockOverlay>().GetComponent<UITexture>().mainTexture);
		Assert.True(scene.store.isPurchased(StoreIAPManager.IAP.buyAll));
		Do("click CloseUnlock");
		Assert.False(overlay.gameObject.activeSelf);

		// Known from the saved flag after a new start: no overlay, still unlocked.
		SceneBuilder again = new SceneBuilder(Host.PersistentDataPath);
		again.Load();
		Host.Run(4f);
		Do("click BlankCanvas", "wait 1");
		// The purchase is known at once on the new start, and another power-on shows no overlay.
		Assert.True(again.store.isPurchased(StoreIAPManager.IAP.buyAll));
		again.stylus.StylusInputReceived("7:0");
		Assert.False(again.paintingPanel.transform.Find("StylusUnlockOverlay").gameObject.activeSelf);
	}

	[Fact]
	public void IPhoneStartsTheListenerAndThePlatformMovies()
	{
		try {
			Host.Platform = RuntimePlatform.IPhonePlayer;
			AtTitle();
			// On iPhone the listener starts once and a .mov plays during start-up.
			Assert.Equal(1, NativeRecords.StylusListenerStarts);
			Assert.EndsWith(".mov", Host.Movies.Single());
			Do("click InfoButton", "click MovieButton");
			Host.Platform = RuntimePlatform.WindowsPlayer;
			// Only the click made under Windows adds a movie: two in all, the last the mp4.
			Do("click MovieButton");
			Assert.Equal("HowToPaint.mp4", Host.Movies.Last());
			Assert.Equal(2, Host.Movies.Count);

			// The website opens at once, with no alert.
			Host.Platform = RuntimePlatform.IPhonePlayer;
			Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			// On iPhone the website opens with no answer step.
			Do("click SettingsButton", "wait 1", "click ParentsButton", "click WebsiteButton");
			Assert.Equal(new[] { "http://www.example.com/" }, Host.OpenedUrls);
		}
		finally {
			Host.Platform = RuntimePlatform.Android;
			Host.InternetReachability = NetworkReachability.NotReachable;
		}
	}
}
