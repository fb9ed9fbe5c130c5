// The example's scene builder, menus part: the title's menu buttons, drawer tab and quit overlay; the
// settings panel with the music and sound controls and the volume popup; the parents' panel with
// its links and promotion; the painting panel's tool scrolls; and the stylus.
using UnityEngine;

public partial class SceneBuilder
{
	public UIPanel settingsPanel, parentsPanel, infoPanel;
	public DrawerSelection drawer;
	public CrossSellSetup crossSell;
	public UIScrollView mainTools;
	public StylusInput stylus;

	partial void BuildMenus()
	{
		BuildTitleMenus();
		BuildSettings();
		BuildParents();
		BuildPaintingMenus();
		BuildStylus();
	}

	GameObject MenuButton(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		return go;
	}

	NGUISwitchMenu SwitchButton(GameObject parent, string name, UIPanel next)
	{
		NGUISwitchMenu menu = MenuButton(parent, name).AddComponent<NGUISwitchMenu>();
		menu.nextPanel = next;
		menu.goBack = next == null;
		return menu;
	}

	void BuildTitleMenus()
	{
		GameObject title = titlePanel.gameObject;
		Child(splashPanel.gameObject, "IntroLogo").AddComponent<PlayIntroLogoMovie>();

		// The drawer's tab slides in when the title first shows; then the drawer shows it and the splash goes.
		GameObject drawerScroll = title.transform.Find("DrawerScroll").gameObject;
		drawer = drawerScroll.AddComponent<DrawerSelection>();
		drawer.splashPanel = splashPanel.gameObject;
		drawer.tabButton = Child(drawerScroll, "DrawerTab");
		TweenPosition tabSlide = drawer.tabButton.AddComponent<TweenPosition>();
		tabSlide.from = new Vector3(0f, -100f, 0f);
		tabSlide.duration = 0.5f;
		tabSlide.onFinished.Add(new EventDelegate(drawer, "ShowTab"));
		// Made before the menus' back buttons, so a Back key that returns to the title is not taken twice.
		Child(title, "QuitOverlay").AddComponent<ShowQuitOverlay>().drawerSelection = drawer;

		settingsPanel = Panel("SettingsPanel", false);
		parentsPanel = Panel("ParentsPanel", false);
		infoPanel = Panel("InfoPanel", false);
		NGUISwitchMenu toSettings = SwitchButton(title, "SettingsButton", settingsPanel);
		toSettings.delay = 0.5f;
		// The main menu's own key binding, beside the store's: Tab opens the settings.
		toSettings.gameObject.AddComponent<UIKeyBinding>().keyCode = KeyCode.Tab;

		// The info panel opens over the title and leaves it showing.
		SwitchButton(title, "InfoButton", infoPanel).leaveThisMenuActive = true;
		GameObject info = infoPanel.gameObject;
		PlatformVersionText version = Child(info, "Version").AddComponent<PlatformVersionText>();
		version.gameObject.AddComponent<UILabel>();
		version.androidVersion = "Android 1.0";
		version.iosVersion = "iOS 1.0";
		MenuButton(info, "MovieButton").AddComponent<ShowMovieOnClick>().movieName = "HowToPaint.mp4";
		SwitchButton(info, "CloseInfo", null);
	}

	void BuildSettings()
	{
		GameObject settings = settingsPanel.gameObject;
		SoundSlider(settings, "MusicSlider", "musicVolume", "SetMusic");
		SoundSlider(settings, "SoundSlider", "soundVolume", "SetSFX");
		MenuButton(settings, "MusicButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(music, "ToggleMusic"));
		MenuButton(settings, "MusicChoice").AddComponent<PlayMusicOnClick>().group = ColouringManager.ColourPaletteGroup.Blank;
		// Held down, the help repeats its dialog, up to the play limit.
		PlayDialogOnClick help = MenuButton(settings, "HelpButton").AddComponent<PlayDialogOnClick>();
		help.dialogClips = new[] { Clip("SettingsHelp", 1f) };
		help.playLimit = 3;
		help.gameObject.AddComponent<RepeatButton>().interval = 0.1f;
		SwitchButton(settings, "ParentsButton", parentsPanel);

		// Back, also on the Back key, which is the only key binding in charge while the settings show.
		GameObject back = SwitchButton(settings, "BackButton", null).gameObject;
		back.AddComponent<UIKeyBinding>().keyCode = KeyCode.Escape;
		back.AddComponent<KeyBindingOverride>();

		// The volume popup: music and sound checkboxes polled every frame, a chime, and OK to remove it.
		GameObject popup = Child(settings, "VolumePopup");
		popup.SetActive(false);
		MenuButton(settings, "VolumeButton").AddComponent<UIButtonActivateNew>().target = popup;
		popup.AddComponent<SetAudioVolume>();
		SettingsScreenAudioVolume volumes = popup.AddComponent<SettingsScreenAudioVolume>();
		volumes.musicCheckbox = MenuButton(popup, "MusicCheckbox").AddComponent<UIToggle>();
		volumes.musicCheckbox.startsActive = true;
		UIToggleSound checkSound = volumes.musicCheckbox.gameObject.AddComponent<UIToggleSound>();
		checkSound.audioClipChecked = Clip("CheckOn", 0.2f);
		checkSound.audioClipUnChecked = Clip("CheckOff", 0.2f);
		volumes.sfxCheckbox = MenuButton(popup, "SoundCheckbox").AddComponent<UIToggle>();
		volumes.sfxCheckbox.startsActive = true;
		volumes.sfxCheckbox.gameObject.AddComponent<SFXButtonSound>().clip = Clip("SoundOn", 0.2f);
		GameObject chime = Child(popup, "Chime");
		AudioSource source = chime.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = Clip("PopupChime", 0.5f);
		chime.AddComponent<SetAudioSFXVolume>().playOnAwake = true;
		MenuButton(popup, "OK").AddComponent<VolumePopupOKButton>();
	}

	/// <summary>
	/// An on/off slider: restored from and saved to its PlayerPrefs key, and passed to the music manager.
	/// </summary>
	void SoundSlider(GameObject parent, string name, string key, string musicMethod)
	{
		GameObject go = Child(parent, name);
		UISlider slider = go.AddComponent<UISlider>();
		go.AddComponent<UISprite>();
		LoadSliderValueFromSave save = go.AddComponent<LoadSliderValueFromSave>();
		save.playerPrefName = key;
		save.statusLabel = Child(go, "Status").AddComponent<UILabel>();
		save.statusColours = new[] { Color.red, Color.green };
		slider.onChange.Add(new EventDelegate(music, musicMethod));
		slider.onChange.Add(new EventDelegate(save, "SetValue"));
	}

	void BuildParents()
	{
		GameObject parents = parentsPanel.gameObject;
		SwitchButton(parents, "BackButton", null);
		SwitchButton(parents, "HomeButton", titlePanel).clearHistory = true;

		GameObject website = MenuButton(parents, "WebsiteButton");
		website.AddComponent<ShowWebsiteOnClick>().httpAddress = "http://www.example.com/";
		LogAction(website, "website", null);
		GameObject newsletter = MenuButton(parents, "NewsletterButton");
		newsletter.AddComponent<ShowCyteraEmailCaptureOnClick>();
		LogAction(newsletter, "newsletter", "NewsletterLogged");

		// More apps: a section the button opens and closes, with the cross-sell icon.
		GameObject more = Child(parents, "MoreApps");
		more.SetActive(false);
		MenuButton(parents, "MoreAppsButton").AddComponent<ToggleOnClick>().toToggle = new[] { more };
		MenuButton(more, "MoreAppsStore").AddComponent<ShowMoreCyteraOnClick>();
		GameObject icon = MenuButton(more, "CrossSell");
		icon.AddComponent<UITexture>();
		crossSell = icon.AddComponent<CrossSellSetup>();
		crossSell.defaultIcon = Plain("CrossSellIcon", Color.blue);
		crossSell.defaultStoreLinkHD = "market://details?id=com.example.moreapps";
		crossSell.xmlLinkHD = "http://www.example.com/crosssell.xml";

		GameObject rate = Child(parents, "RatePrompt");
		rate.SetActive(false);
		rate.AddComponent<PromptForRatingThenDestroy>();
		MenuButton(parents, "RateButton").AddComponent<UIButtonActivateNew>().target = rate;

		// A notice whose close button removes its frame's parent, the notice.
		MenuButton(Child(Child(parents, "Notice"), "Frame"), "Dismiss").AddComponent<DestroyOnClick>();

		// The stylus offer: its overlay is a prefab loaded from Resources when shown.
		Host.RegisterResource("StylusUnlockPopup", UnlockPopupPrefab());
		GameObject offer = Child(parents, "StylusOffer");
		offer.SetActive(false);
		offer.AddComponent<SpawnUIPrefab>().prefabName = "StylusUnlockPopup";
		MenuButton(parents, "StylusOfferButton").AddComponent<UIButtonActivateNew>().target = offer;

		MenuButton(parents, "QuitButton").AddComponent<QuitAppOnClick>();
		GameObject load = Child(parents, "LevelLoader");
		load.SetActive(false);
		load.AddComponent<LoadNewLevel>();
		MenuButton(parents, "LoadLevelButton").AddComponent<UIButtonActivateNew>().target = load;
	}

	void LogAction(GameObject button, string action, string onceKey)
	{
		LogGameActionOnClick log = button.AddComponent<LogGameActionOnClick>();
		log.context = "parents";
		log.action = action;
		log.onceInLifeTime = onceKey != null;
		log.playerpref = onceKey;
	}

	/// <summary>
	/// The unlock overlay prefab: the UnlockTexture image and a close button that hides it, which
	/// removes the whole overlay.
	/// </summary>
	GameObject UnlockPopupPrefab()
	{
		GameObject popup = Child(prefabs, "StylusUnlockPopup");
		popup.layer = nguiLayer;
		popup.AddComponent<PaintingPanelPrefab>();
		GameObject image = Child(popup, "UnlockImage");
		image.AddComponent<UITexture>();
		image.AddComponent<UnlockOverlay>();
		UIButtonActivateNew close = MenuButton(popup, "CloseUnlock").AddComponent<UIButtonActivateNew>();
		close.target = image;
		close.state = false;
		return popup;
	}

	void BuildPaintingMenus()
	{
		GameObject panel = paintingPanel.gameObject;
		// The main tools: a clipped scroll of six tools that pre-rolls when shown, its scroll bar and arrows.
		GameObject scroll = Child(panel, "MainToolsScroll");
		scroll.transform.localPosition = new Vector3(0f, -500f, 0f);
		scroll.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 400f, 200f);
		mainTools = scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<MainToolsPreRoll>();
		for (int i = 0; i < 6; i++) {
			Child(scroll, "Tool" + i).AddComponent<UISprite>().width = 200;
			scroll.transform.GetChild(i).localPosition = new Vector3(200f * i, 0f, 0f);
		}
		UIScrollBar bar = Child(panel, "MainToolsBar").AddComponent<UIScrollBar>();
		bar.value = 0f;
		mainTools.horizontalScrollBar = bar;
		foreach (string side in new[] { "Left", "Right" }) {
			GameObject arrow = MenuButton(panel, "MainTools" + side);
			Child(arrow, "Arrow").AddComponent<UISprite>();
			MoveDragPanelRelative move = arrow.AddComponent<MoveDragPanelRelative>();
			move.scrollBar = bar;
			move.draggablePanel = mainTools;
			move.delta = side == "Left" ? -0.1f : 0.1f;
		}

		// The swatch scroll shows that it scrolls: a moment after it shows it goes left and back.
		GameObject swatches = Child(panel, "SwatchScroll");
		swatches.AddComponent<UIScrollView>();
		GameObject grid = Child(swatches, "SwatchGrid");
		grid.AddComponent<TweenToolsPrescroll>();
		grid.AddComponent<UISprite>().width = 800;

		// Leaving the painting for the start menu, on the on-screen button.
		GameObject exit = Child(panel, "ExitButton");
		exit.AddComponent<EasyButton>().buttonName = "Exit";
		exit.AddComponent<ExitButton>();
	}

	void BuildStylus()
	{
		GameObject toolBar = paintingPanel.transform.Find("ToolBar").gameObject;
		ButtonSetBrushSize eraser = BrushButton(toolBar, "Eraser", 1);
		eraser.Brush.isEraser = true;
		GameObject magic = Child(toolBar, "MagicBrushes");
		for (int i = 0; i < 3; i++) {
			BrushButton(magic, "Magic" + i, 9).gameObject.AddComponent<StylusToolSelection>().isMagicBrush = true;
		}

		// The plug-in's messages arrive at the "Stylus" object.
		stylus = Root("Stylus").AddComponent<StylusInput>();
		stylus.tools = new[] { fingerPainting.defaultBrushButton.transform, fingerPainting.glueTrailBrush.transform, fingerPainting.magicPaintingButton.transform };
		foreach (Transform tool in stylus.tools) {
			tool.gameObject.AddComponent<StylusToolSelection>();
		}
		stylus.eraserTool = eraser.transform;
		eraser.gameObject.AddComponent<StylusToolSelection>();
		stylus.magicTool = fingerPainting.magicPaintingButton.transform;
		stylus.magicToolParent = magic.transform;
		GameObject overlay = Child(paintingPanel.gameObject, "StylusUnlockOverlay");
		overlay.SetActive(false);
		overlay.AddComponent<SpawnUIPrefab>().prefabName = "StylusUnlockPopup";
		stylus.stylusUnlockOverlay = overlay;
	}
}
