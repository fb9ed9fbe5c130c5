// The example's scene builder, pages part: the title screen with its drawer of newest drawings, the
// category buttons, the line art list and its item prefab, the music, and the painting panel loader.
using System;
using UnityEngine;

public partial class SceneBuilder
{
	public TitleScreenInit titleScreen;
	public LineArtPanelSetup lineArtSetup;
	public GameObject lineArtPanel;
	public LoadPaintingPanel paintingLoader;
	public MusicManager music;

	/// <summary>
	/// The property group whose bundle ships in StreamingAssets/Bundles, with its pages.
	/// </summary>
	public const ColouringManager.ColourPaletteGroup PropertyGroup = ColouringManager.ColourPaletteGroup.Cruise01;

	partial void BuildPages()
	{
		GameObject manager = colouringManager.gameObject;
		AddPicture(manager, PropertyGroup, "01");
		AddPicture(manager, PropertyGroup, "02");

		// Made before BuildTitle and BuildLineArt run, because the blank canvas button and the
		// line art item prefab both take this loader as their painting panel.
		paintingLoader = Child(uiRoot, "PaintingPanelLoader").AddComponent<LoadPaintingPanel>();
		paintingLoader.paintingPanelCreativity = paintingPanel.gameObject;
		paintingLoader.creativityFingerpainting = fingerPainting;
		// A button on the painting panel that opens the group's first page, the free one, afresh.
		SetFingerPaintingPicture nextPicture = Child(paintingPanel.gameObject, "NextPicture").AddComponent<SetFingerPaintingPicture>();
		// Same group and page as the first AddPicture call above, so the button reopens that page.
		nextPicture.pictureId = new ColouringManager.PictureId(PropertyGroup, "01");
		nextPicture.fingerPainting = fingerPainting;

		// BuildTitle must come first: BuildLineArt looks up the DrawerScroll object that
		// BuildTitle creates, and the lookup would give null without it.
		BuildTitle();
		BuildLineArt();

		GameObject musicObject = Root("Music");
		// The menus part binds its sound sliders and music button to this manager, so they depend
		// on this line having run.
		music = musicObject.AddComponent<MusicManager>();
		music.titleMusic = Clip("TitleMusic", 60f);
		// Enum.GetNames lists the groups in order of their values, so clip i belongs to the i-th
		// group; Cruise01, for instance, gets the clip "Cruise01Music".
		string[] groups = Enum.GetNames(typeof(ColouringManager.ColourPaletteGroup));
		music.categoryClips = Array.ConvertAll(groups, g => Clip(g + "Music", 60f));
	}

	void BuildTitle()
	{
		GameObject title = titlePanel.gameObject;
		title.AddComponent<HomeScreen>();
		GameObject background = Child(title, "Background");
		background.AddComponent<UITexture>();
		titleScreen = background.AddComponent<TitleScreenInit>();
		titleScreen.replacementBackground = Plain("TitleWithDrawings", Color.white);
		titleScreen.splashDialog = Clip("Greeting", 2f);
		titleScreen.idlePrompt = Clip("IdlePrompt", 2f);
		titleScreen.SavingPanel = Panel("SavingPanel", false).gameObject;
		Child(title, "IdlePromptOverride").AddComponent<OverrideIdlePrompt>();

		// The drawer: a scroll view holding a grid whose item holds the three newest drawings.
		GameObject scroll = Child(title, "DrawerScroll");
		scroll.AddComponent<UIScrollView>();
		GameObject grid = Child(scroll, "DrawerGrid");
		grid.AddComponent<UIGrid>();
		GameObject drawer = Child(grid, "Drawer");
		titleScreen.portfolioDrawer = Child(drawer, "PortfolioDrawer");
		// Three slots, one for each of the newest drawings, each 200 wide with its own material
		// instance rather than a shared one.
		for (int i = 0; i < 3; i++) {
			UITexture slot = Child(titleScreen.portfolioDrawer, "Slot" + i).AddComponent<UITexture>();
			slot.width = 200;
			slot.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		}
		titleScreen.navBar = Child(title, "NavBar");
		titleScreen.navBar.AddComponent<BoxCollider>();
		Child(titleScreen.navBar, "NavBarTab");
	}

	void BuildLineArt()
	{
		GameObject title = titlePanel.gameObject;
		lineArtPanel = Child(title, "LineArtPanel");
		TweenPosition slide = lineArtPanel.AddComponent<TweenPosition>();
		// Disabled so the slide does not play by itself; LineArtPanelSetup receives it below as
		// mainLineartPanel.
		slide.enabled = false;
		GameObject scroll = Child(lineArtPanel, "LineArtScroll");
		scroll.AddComponent<UIScrollView>();
		GameObject grid = Child(scroll, "LineArtGrid");
		grid.AddComponent<UIGrid>();
		grid.AddComponent<UICenterOnChild>();
		lineArtSetup = grid.AddComponent<LineArtPanelSetup>();
		// lineArtPanel and paintingLoader are already set here, and the item prefab copies both
		// into its LineArtSelection.
		lineArtSetup.lineartPrefab = LineArtItemPrefab();
		// The setup's own unlock list is empty; the cruiseline pack is given to the category
		// button below.
		lineArtSetup.validUnlocks = new StoreIAPManager.IAP[0];
		string[] groups = Enum.GetNames(typeof(ColouringManager.ColourPaletteGroup));
		// Indexed like the music clips, one entry for each group name: Cruise01 gets the logo path
		// "Cruise01Logo", and every group gets the same blue background colour.
		lineArtSetup.logoPath = Array.ConvertAll(groups, g => g + "Logo");
		lineArtSetup.backgroundColours = Array.ConvertAll(groups, g => new Color(0.2f, 0.4f, 0.8f));
		lineArtSetup.logo = Child(lineArtPanel, "Logo").AddComponent<UITexture>();
		lineArtSetup.background = Child(lineArtPanel, "LineArtBackground").AddComponent<UITexture>();
		lineArtSetup.mainLineartPanel = slide;
		// A second, disabled tween on the drawer scroll that BuildTitle made, passed to the setup
		// as its drawer panel.
		lineArtSetup.drawerPanel = title.transform.Find("DrawerScroll").gameObject.AddComponent<TweenPosition>();
		lineArtSetup.drawerPanel.enabled = false;

		// One button a category; the blank canvas has its own.
		GameObject categories = Child(title, "Categories");
		// The button is named after the group, so its object is "Cruise01".
		CategorySelection category = Child(categories, PropertyGroup.ToString()).AddComponent<CategorySelection>();
		category.category = PropertyGroup;
		category.panelSetup = lineArtSetup;
		category.validUnlocks = new StoreIAPManager.IAP[] { StoreIAPManager.IAP.cruiselinePack01 };
		SelectBlankCanvas blank = Child(categories, "BlankCanvas").AddComponent<SelectBlankCanvas>();
		blank.paintingPanel = paintingLoader;
		blank.lineartSelectionPanel = lineArtPanel;
		blank.portfolioPanel = title;
	}

	/// <summary>
	/// The line art item: its frame, the "LineArt" picture, a background and the lock icon.
	/// </summary>
	GameObject LineArtItemPrefab()
	{
		// Built once under prefabs and handed to lineArtSetup as its lineartPrefab.
		GameObject item = Child(prefabs, "LineArtItem");
		item.AddComponent<UITexture>().width = 200;
		item.AddComponent<BoxCollider>();
		LineArtSelection selection = item.AddComponent<LineArtSelection>();
		selection.lineart = Child(item, "LineArt").AddComponent<UITexture>();
		selection.lineart.width = 200;
		// The line art uses the LineArtOverlay shader, while the frame and background keep their
		// default materials.
		selection.lineart.material = new Material(Shader.Find("LineArtOverlay"));
		selection.background = Child(item, "Background").AddComponent<UITexture>();
		selection.background.width = 200;
		selection.lockIcon = Child(item, "Lock").AddComponent<UISprite>();
		selection.paintingPanel = paintingLoader;
		selection.portfolioPanel = titlePanel.gameObject;
		selection.lineartSelectionPanel = lineArtPanel;
		selection.lockedClip = Clip("LockedPage", 2f);
		selection.dragStartClip = Clip("DragStart", 0.2f);
		selection.dragStopClip = Clip("DragStop", 0.2f);
		return item;
	}
}
