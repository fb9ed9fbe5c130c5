// The example's scene builder, tools part: the tool buttons that open the secondary panels, and
// in those panels the brushes, the brush size, the colours, the tool wheel and the tool swatches,
// with their button prefabs.
using System;
using UnityEngine;
using Group = ColouringManager.ColourPaletteGroup;
using IAP = StoreIAPManager.IAP;
using Selection = SecondaryPanelManager.SecondarySelection;

public partial class SceneBuilder
{
	/// <summary>
	/// Parent of every tool button made by ToolButton, set by BuildTools; ToolButton spaces its
	/// buttons by this object's child count, so any call to ToolButton, including the background
	/// tool's, needs it set first.
	/// </summary>
	public GameObject toolButtons;
	public CreateColourSwatch colourSwatch;
	/// <summary>
	/// Both displays sit on the tool bar; they differ only in isPrimaryColour.
	/// </summary>
	public CurrentColourDisplay primaryColour, secondaryColour;
	public WheelSelectorRotate toolWheel;
	public WheelItemController wheelItems;
	public StandardBrushSelector brushSelector;
	public UISlider brushSizeSlider;
	public DisableToolElement specialBrushes;
	public SetupParticleBrushes particleBrushes;
	public CreateParticleSwatch particleSwatch;
	public CreatePatternSwatch patternSwatch;
	public CreateShapesSwatch shapesSwatch;
	public CreateGlueSwatch glueSwatch;
	/// <summary>
	/// The sticker and message swatches are both made by Stickers from one shared button prefab, so
	/// they differ only in layout: the stickers' swatch is a table and the messages' swatch is a
	/// grid.
	/// </summary>
	public CreateStickerSwatch stickerSwatch, messageSwatch;
	/// <summary>
	/// Both wheels come from SpokedWheel, so their buttons share toggle group 31.
	/// </summary>
	public CreateSpokedWheelButtons patternWheel, letterWheel;

	/// <summary>
	/// Builds palettes first, then the tool bar buttons and colour displays, then each panel's
	/// contents; BuildSwatches sets stickerSwatch, which the sticker brush setup reads through
	/// baseStickerButton, so that setup needs this method to have run.
	/// </summary>
	partial void BuildTools()
	{
		// Palette 0 is the base palette; group g's palette is g + 1 (see CreateColourSwatch).
		int groups = Enum.GetValues(typeof(Group)).Length;
		// One palette for each enum value plus the base one: with three groups the array holds
		// four palettes.
		colouringManager.palettes = new ColouringManager.ColourPalette[groups + 1];
		// The loop runs to groups inclusive so that no slot is left null; every palette gets red,
		// green and blue before the two overrides below.
		for (int i = 0; i <= groups; i++) {
			colouringManager.palettes[i] = new ColouringManager.ColourPalette();
			colouringManager.palettes[i].colours = new Color[] { Color.red, Color.green, Color.blue };
		}
		colouringManager.palettes[0].colours = new Color[] { Color.white, Color.black };
		// The property group's palette is read at its enum value plus one; its second colour is
		// half transparent.
		colouringManager.palettes[(int)PropertyGroup + 1].colours = new Color[] { new Color(0f, 0.2f, 0.4f), new Color(0f, 0.6f, 0.8f, 0.5f) };

		// The tool buttons: a toggle group whose chosen tool is raised and opens its panel.
		toolButtons = Child(fingerPainting.toolBarCollider.gameObject, "Tools");
		// The last argument is usesColour: true for the colour, brush, special, pattern and shapes
		// tools, false for the rest.
		GameObject colourTool = ToolButton("ColourTool", Selection.colour, true);
		// The tip sprite is a child of the colour tool, not of toolButtons, so it does not shift
		// the spacing of later buttons.
		Child(colourTool, "Tip").AddComponent<UISprite>().gameObject.AddComponent<MatchSpriteToActiveColour>();
		ToolButton("BrushTool", Selection.basicBrushes, true);
		ToolButton("SpecialTool", Selection.specialBrushes, true);
		ToolButton("PatternTool", Selection.pattern, true);
		ToolButton("ShapesTool", Selection.shapes, true);
		ToolButton("GlueTool", Selection.glue, false);
		ToolButton("ParticleTool", Selection.particle, false);
		ToolButton("StickerTool", Selection.sticker, false);
		ToolButton("MessageTool", Selection.messages, false);
		ToolButton("LetterTool", Selection.lettersnumbers, false);
		primaryColour = ColourDisplay("PrimaryColour", true);
		secondaryColour = ColourDisplay("SecondaryColour", false);

		// Each panel is taken by its Selection index; BuildSwatches looks up its own panels the
		// same way.
		BuildColours(ToolPanel(Selection.colour));
		BuildBasicBrushes(ToolPanel(Selection.basicBrushes));
		BuildSpecialBrushes(ToolPanel(Selection.specialBrushes));
		BuildParticles(ToolPanel(Selection.particle));
		BuildSwatches();
	}

	GameObject ToolPanel(Selection selection)
	{
		// Relies on secondaryPanels being ordered like the Selection enum; a value outside the
		// array's range throws.
		return secondaryPanels.secondaryPanels[(int)selection];
	}

	GameObject ToolButton(string name, Selection selection, bool usesColour)
	{
		GameObject go = Child(toolButtons, name);
		// The child count is read after the button is added, so the first button gets 1 * 70 - 380
		// = -310 and each later one sits 70 units to its right; the order of calls sets the order
		// on the bar.
		go.transform.localPosition = new Vector3(toolButtons.transform.childCount * 70f - 380f, 0f, 0f);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>().spriteName = name;
		UIToggle toggle = go.AddComponent<UIToggle>();
		// Group 20 holds only the tool buttons, so choosing one tool turns the others off.
		toggle.group = 20;
		// ToolState is created here and its TogglePos runs on every change of the toggle.
		toggle.onChange.Add(new EventDelegate(go.AddComponent<ToolState>(), "TogglePos"));
		SelectSecondaryPanel select = go.AddComponent<SelectSecondaryPanel>();
		select.selection = selection;
		select.usesColour = usesColour;
		// The log name is the Selection value's name, such as "pattern", not the button's name.
		go.AddComponent<LogToolTime>().toolName = selection.ToString();
		return go;
	}

	CurrentColourDisplay ColourDisplay(string name, bool primary)
	{
		GameObject go = Child(fingerPainting.toolBarCollider.gameObject, name);
		go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		CurrentColourDisplay display = go.AddComponent<CurrentColourDisplay>();
		display.isPrimaryColour = primary;
		return display;
	}

	/// <summary>
	/// The colour swatch in a scroll view, and the tool wheel of colours with its option toggles.
	/// </summary>
	void BuildColours(GameObject panel)
	{
		// Swatch with false adds a UIGrid, which the next line fetches; with true it would add a
		// UITable, GetComponent would return null and setting cellWidth would throw.
		GameObject grid = Swatch(Selection.colour, "ColourSwatch", false);
		grid.GetComponent<UIGrid>().cellWidth = 60f;
		colourSwatch = grid.AddComponent<CreateColourSwatch>();
		colourSwatch.parentPanel = panel;
		GameObject pencil = Prefab("Pencil");
		pencil.AddComponent<UISprite>().spriteName = "Pencil";
		pencil.AddComponent<BoxCollider>();
		// Group 23 is shared with the wheel's pencil button below, so a swatch pencil and a wheel
		// pencil are never both on.
		pencil.AddComponent<UIToggle>().group = 23;
		PencilButtonSetBrushColour setColour = pencil.AddComponent<PencilButtonSetBrushColour>();
		setColour.tintSprite = false;
		setColour.swatch = colourSwatch;
		colourSwatch.baseColourButton = pencil;
		GameObject add = Prefab("AddColour");
		add.AddComponent<BoxCollider>();
		// The add button starts with orange, (1, 0.6, 0).
		add.AddComponent<PickCustomColour>().colour = new Color(1f, 0.6f, 0f);
		colourSwatch.addColourButton = add;
		GameObject remove = Prefab("RemoveColour");
		remove.AddComponent<BoxCollider>();
		remove.AddComponent<UIButton>().onClick.Add(new EventDelegate(colourSwatch, "RemoveCurrentColour"));
		colourSwatch.removeColourButton = remove;

		// The wheel: ten colour buttons on eleven spokes, turned by dragging its drag area.
		GameObject wheel = Child(panel, "ToolWheel");
		toolWheel = wheel.AddComponent<WheelSelectorRotate>();
		GameObject spokes = Child(wheel, "Spokes");
		GameObject colours = Child(wheel, "WheelColours");
		CreateWheelColourButtons buttons = colours.AddComponent<CreateWheelColourButtons>();
		// The colour and sprite arrays are filled in step; the two ConvertAll calls below follow
		// spriteNames, so all four arrays keep the same length.
		buttons.colors = new Color[10];
		buttons.spriteNames = new string[10];
		for (int i = 0; i < 10; i++) {
			// Red rises and green falls in ninths: i = 0 gives (0, 1, 0.4), i = 9 gives (1, 0,
			// 0.4).
			buttons.colors[i] = new Color(i / 9f, 1f - i / 9f, 0.4f);
			buttons.spriteNames[i] = "WheelColour" + i;
		}
		// Each selected sprite is the plain name plus "Selected", such as "WheelColour3Selected".
		buttons.spriteNamesSelected = Array.ConvertAll(buttons.spriteNames, s => s + "Selected");
		buttons.audioClips = Array.ConvertAll(buttons.spriteNames, s => Clip(s, 0.3f));
		GameObject wheelPencil = Prefab("WheelPencil");
		// The clickable part is a child; the wheel is given the WheelPencil root as its template.
		GameObject pencilButton = Child(wheelPencil, "PencilButtonPrefab");
		pencilButton.AddComponent<BoxCollider>();
		pencilButton.AddComponent<UIToggle>().group = 23;
		pencilButton.AddComponent<UIPlaySound>();
		setColour = pencilButton.AddComponent<PencilButtonSetBrushColour>();
		setColour.tintSprite = false;
		setColour.swatch = colourSwatch;
		Child(pencilButton, "TintedPencilSprite").AddComponent<UISprite>();
		Child(pencilButton, "ColourHighlight").AddComponent<UISprite>();
		buttons.basePencilButton = wheelPencil;
		wheelItems = wheel.AddComponent<WheelItemController>();
		// Every spoke clone carries a "Holder" child made here.
		wheelItems.wheelSpokePrefab = Prefab("Spoke");
		Child(wheelItems.wheelSpokePrefab, "Holder");
		wheelItems.colourButtonRoot = colours;
		wheelItems.spokeRoot = spokes;
		wheelItems.wheelSelectorRotate = toolWheel;
		GameObject drag = Child(wheel, "WheelDrag");
		drag.AddComponent<BoxCollider>();
		drag.AddComponent<DragWheelContents>();

		GameObject options = Child(panel, "WheelOptions");
		foreach (string name in new[] { "Pencils", "Crayons" }) {
			GameObject option = Child(options, name + "Option");
			option.AddComponent<BoxCollider>();
			// Group 22 makes the two options exclusive; only Pencils starts on.
			UIToggle toggle = option.AddComponent<UIToggle>();
			toggle.group = 22;
			toggle.startsActive = name == "Pencils";
			option.AddComponent<ToolbarOption>().wheelSelector = toolWheel;
			// Icon sprites take the option's name plus "_0001s", such as "Crayons_0001s".
			Child(option, "Icon").AddComponent<UISprite>().spriteName = name + "_0001s";
		}
	}

	/// <summary>
	/// The basic brushes with their sounds and preview sprite, the size buttons and the size slider.
	/// </summary>
	void BuildBasicBrushes(GameObject panel)
	{
		GameObject preview = Child(panel, "BrushPreview");
		brushSelector = preview.AddComponent<StandardBrushSelector>();
		// One preview sprite for each selectedTool value, in enum order, so index i matches
		// (selectedTool)i below.
		string[] tools = Enum.GetNames(typeof(StandardBrushSelector.selectedTool));
		brushSelector.brushSprites = Array.ConvertAll(tools, t => Child(preview, t + "Sprite"));
		GameObject list = Child(panel, "BasicBrushes");
		// Only the first four enum values get buttons, so the enum needs at least four; the first
		// letter is raised, so a value named "abc" gives a button and tip called "Abc".
		for (int i = 0; i < 4; i++) {
			string name = char.ToUpper(tools[i][0]) + tools[i].Substring(1);
			GameObject go = Child(list, name);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIToggle>().group = 21;
			ButtonSetBrushSize button = go.AddComponent<ButtonSetBrushSize>();
			button.Brush = NewBrush(name);
			// Sizes step by 0.01: 0.01, 0.02, 0.03 and 0.04 for buttons 0 to 3.
			button.Brush.brushSize = 0.01f * (i + 1);
			go.AddComponent<SaveAutoSelection>();
			SwapBasicBrushSprite swap = go.AddComponent<SwapBasicBrushSprite>();
			swap.selector = brushSelector;
			swap.tool = (StandardBrushSelector.selectedTool)i;
			go.AddComponent<SetBrushClips>().brushClips = new AudioClip[] { Clip(name + "Stroke", 0.4f) };
		}

		GameObject sizes = Child(panel, "SizeButtons");
		sizes.AddComponent<BoxCollider>();
		RotateBrushSize rotate = sizes.AddComponent<RotateBrushSize>();
		// Size0 to Size2 scale the brush by a third, two thirds and the full size.
		float[] scales = { 0.33f, 0.66f, 1f };
		rotate.sizeButtons = new GameObject[scales.Length];
		for (int i = 0; i < scales.Length; i++) {
			rotate.sizeButtons[i] = Child(sizes, "Size" + i);
			rotate.sizeButtons[i].AddComponent<BoxCollider>();
			rotate.sizeButtons[i].AddComponent<SetBrushSize>().brushScale = scales[i];
		}
		Child(sizes, "Dot").AddComponent<UISprite>().gameObject.AddComponent<UpdateColourToCurrentColour>();
		brushSizeSlider = Child(panel, "SizeSlider").AddComponent<UISlider>();
		// Every slider change calls ModifyCurrentBrushSizeScale on fingerPainting.
		brushSizeSlider.onChange.Add(new EventDelegate(fingerPainting, "ModifyCurrentBrushSizeScale"));
		// The stylus's thickness commands move the same slider.
		stylus.brushSizeSlider = brushSizeSlider;
	}

	/// <summary>
	/// Special brushes in a table: the paid ones locked, and watercolour hidden for the cruise groups.
	/// </summary>
	void BuildSpecialBrushes(GameObject panel)
	{
		GameObject holder = Child(panel, "SpecialBrushes");
		GameObject table = Child(holder, "SpecialTable");
		// Two columns put the three special brushes in two rows.
		table.AddComponent<UITable>().columns = 2;
		ToolUnlockControl kaleidoscope = LockedTool(Child(table, "Kaleidoscope"), 29, true);
		// The unlock is spelt kaleidescopePack as the enum has it.
		kaleidoscope.validUnlocks = new IAP[] { IAP.kaleidescopePack };
		FingerPainting.Brush brush = Brush(kaleidoscope, "Kaleidoscope");
		brush.isKaleidoscope = brush.isMultiColour = true;
		ToolUnlockControl gradient = LockedTool(Child(table, "Gradient"), 29, true);
		// Gradient has no valid unlocks of its own (LockedTool leaves an empty array) and is
		// flagged autoUnlock.
		gradient.autoUnlock = true;
		brush = Brush(gradient, "Gradient");
		brush.dynamicBrushType = FingerPainting.DynamicBrushType.Gradient;
		brush.isMultiColour = true;
		ToolUnlockControl watercolour = LockedTool(Child(table, "Watercolour"), 29, true);
		watercolour.validUnlocks = new IAP[] { IAP.waterColourPack };
		Brush(watercolour, "Watercolour").dynamicBrushType = FingerPainting.DynamicBrushType.WaterColour;
		foreach (ToolUnlockControl tool in new[] { kaleidoscope, gradient, watercolour }) {
			tool.gameObject.AddComponent<UISprite>();
		}
		specialBrushes = holder.AddComponent<DisableToolElement>();
		DisableSelection cruiseOnly = new DisableSelection();
		cruiseOnly.objectToDisable = watercolour.gameObject;
		// Only watercolour is listed, and only for the three cruise groups.
		cruiseOnly.groups = new System.Collections.Generic.List<Group> { Group.Cruise01, Group.Cruise02, Group.Cruise03 };
		specialBrushes.elementsToDisable = new System.Collections.Generic.List<DisableSelection> { cruiseOnly };
	}

	/// <summary>
	/// Particle brushes shown for the picture's group, and the particle stickers.
	/// </summary>
	void BuildParticles(GameObject panel)
	{
		GameObject table = Child(panel, "ParticleBrushes");
		table.AddComponent<UITable>();
		string[] names = { "Sparkles", "Bubbles", "Snowflakes", "Hearts" };
		// Parallel to names by index: Sparkles is for Blank, Bubbles for the picture's group,
		// Snowflakes for Frozen and Hearts for Princess.
		Group[] groups = { Group.Blank, PropertyGroup, Group.Frozen, Group.Princess };
		for (int i = 0; i < names.Length; i++) {
			ToolUnlockControl unlock = LockedTool(Child(table, names[i]), 30, true);
			unlock.gameObject.AddComponent<UISprite>();
			PropertyUnlocks(unlock, IAP.frozenMagicBrushes, IAP.princessMagicBrushes);
			unlock.checkAllForBlank = true;
			// Only Sparkles, the first, is auto unlocked and marked for every group.
			unlock.autoUnlock = i == 0;
			Brush(unlock, names[i]).dynamicBrushType = FingerPainting.DynamicBrushType.ParticlePaint;
			ParticleBrushProperties properties = unlock.gameObject.AddComponent<ParticleBrushProperties>();
			properties.useForAll = i == 0;
			properties.properties = new Group[] { groups[i] };
			// Snowflakes alone stays hidden while locked.
			properties.showWhenLocked = names[i] != "Snowflakes";
		}
		// Added after the four brushes are built under the table.
		particleBrushes = table.AddComponent<SetupParticleBrushes>();

		GameObject grid = Child(panel, "ParticleStickers");
		grid.AddComponent<UIGrid>();
		particleSwatch = grid.AddComponent<CreateParticleSwatch>();
		particleSwatch.spriteNames = new[] { "Confetti", "Stars" };
		// Prefab and clip names follow spriteNames, such as "ConfettiEffect"; each prefab then
		// gets a ParticleSystem.
		particleSwatch.particlePrefabs = Array.ConvertAll(particleSwatch.spriteNames, s => Prefab(s + "Effect"));
		foreach (GameObject effect in particleSwatch.particlePrefabs) {
			effect.AddComponent<ParticleSystem>();
		}
		particleSwatch.audioClips = Array.ConvertAll(particleSwatch.spriteNames, s => Clip(s, 0.3f));
		particleSwatch.baseParticleButton = ObjectButton<SelectParticleButton>("ParticleButton", 25);
	}

	/// <summary>
	/// The swatches built from their groups: patterns (and a spoked wheel of them), shapes, glue,
	/// stickers in a table, messages in a grid, and a spoked wheel of letters.
	/// </summary>
	void BuildSwatches()
	{
		patternSwatch = Swatch(Selection.pattern, "PatternSwatch", false).AddComponent<CreatePatternSwatch>();
		// The first two patterns are free; shapes and stickers give one, glue two.
		patternSwatch.numberForFree = 2;
		ToolUnlockControl button = SwatchButton("PatternButton", 24, true);
		PropertyUnlocks(button, IAP.frozenPatterns, IAP.princessPatterns);
		Brush(button, "Pattern");
		patternSwatch.basePatternButton = button.gameObject;
		// "Stripes" appears in both groups; Textures makes a fresh texture for each name, so the
		// two are separate objects.
		patternSwatch.groupPatterns = new CreatePatternSwatch.GroupPatterns[] {
			Patterns(PropertyGroup, "Stripes", "Dots", "Stars"), Patterns(Group.Frozen, "Flakes", "Ice", "Stripes") };
		patternWheel = SpokedWheel(Selection.pattern, "PatternWheel", new[] { "Stripes", "Dots", "Stars", "Flakes" });
		patternWheel.typeToCreate = CreateSpokedWheelButtons.TypeToCreate.Patterns;
		// Both fields now refer to the same array, so a change to one shows in the other.
		patternWheel.patternNames = patternWheel.spriteNames;

		shapesSwatch = Swatch(Selection.shapes, "ShapesSwatch", false).AddComponent<CreateShapesSwatch>();
		shapesSwatch.numberForFree = 1;
		button = SwatchButton("ShapeButton", 26, true);
		PropertyUnlocks(button, IAP.frozenShapes, IAP.princessShapes);
		Brush(button, "Shape");
		shapesSwatch.baseShapeButton = button.gameObject;
		shapesSwatch.shapeTextures = Textures("Circle", "Square");
		shapesSwatch.groupShapes = new[] { Shapes(PropertyGroup, "Anchor", "Lifebuoy"), Shapes(Group.Frozen, "Snowman", "Igloo"), Shapes(Group.Princess, "Crown") };

		glueSwatch = Swatch(Selection.glue, "GlueSwatch", false).AddComponent<CreateGlueSwatch>();
		glueSwatch.numberForFree = 2;
		button = SwatchButton("GlueButton", 27, true);
		// Glue has no property unlocks, only the glue pack.
		button.validUnlocks = new IAP[] { IAP.gluePack };
		FingerPainting.Brush glue = Brush(button, "Glue");
		glue.dynamicBrushType = FingerPainting.DynamicBrushType.GluePaint;
		// Its trail becomes glitter, as with the tool bar's glitter glue brush.
		glue.sprinkleParticlesPrefab = prefabs.transform.Find("GlitterParticles").GetComponent<ParticlePlayground.PlaygroundParticlesC>();
		// The glue textures are the common three plus one more for the picture's group and one for
		// Frozen.
		glueSwatch.setGlueButtonPrefab = button.gameObject;
		glueSwatch.commonTextures = Textures("GlueGold", "GlueSilver", "GlueRainbow");
		CreateGlueSwatch.CategoryGlue shipGlue = new CreateGlueSwatch.CategoryGlue(), snowGlue = new CreateGlueSwatch.CategoryGlue();
		shipGlue.category = PropertyGroup;
		shipGlue.glueTextures = Textures("GlueWaves");
		snowGlue.category = Group.Frozen;
		snowGlue.glueTextures = Textures("GlueIce");
		glueSwatch.categories = new[] { shipGlue, snowGlue };

		// Not remembered, unlike the other swatch buttons, and shared by the sticker and message
		// swatches.
		button = SwatchButton("StickerThumb", 28, false);
		PropertyUnlocks(button, IAP.frozenStickers, IAP.princessStickers);
		button.unlocked.AddComponent<StickerButton>();
		stickerSwatch = Stickers(Swatch(Selection.sticker, "StickerSwatch", true), button.gameObject);
		messageSwatch = Stickers(Swatch(Selection.messages, "MessageSwatch", false), button.gameObject);

		// The letter panel's own brush, its first button: opening the panel selects it, and the
		// letters put their texture on it.
		GameObject letterBrush = Child(ToolPanel(Selection.lettersnumbers), "LetterBrush");
		letterBrush.AddComponent<BoxCollider>();
		// Group 32 holds only this brush.
		letterBrush.AddComponent<UIToggle>().group = 32;
		letterBrush.AddComponent<ButtonSetBrushSize>().Brush = NewBrush("Letter");
		letterBrush.AddComponent<SaveAutoSelection>();
		letterWheel = SpokedWheel(Selection.lettersnumbers, "LetterWheel", new[] { "A", "B", "Z" });
		letterWheel.typeToCreate = CreateSpokedWheelButtons.TypeToCreate.Stickers;
		// Each letter gets an 8 by 8 texture named after it, such as "LetterA".
		letterWheel.patternTextures = Array.ConvertAll(letterWheel.spriteNames, s => new Texture2D(8, 8) { name = "Letter" + s });
		// Index 2 is "Z" in the array above; the chained assignment stores the "Zee" clip there
		// and in zeeAudioClip, so reordering the letters would put it on another letter.
		letterWheel.zeeAudioClip = letterWheel.audioClips[2] = Clip("Zee", 0.5f);
		letterWheel.zedAudioClip = Clip("Zed", 0.5f);
	}

	/// <summary>
	/// A swatch's object, laid out as a grid or a table, inside a scroll view.
	/// </summary>
	GameObject Swatch(Selection selection, string name, bool table)
	{
		// The scroll is named after the swatch plus "Scroll" and holds the swatch as its child.
		GameObject scroll = Child(ToolPanel(selection), name + "Scroll");
		scroll.AddComponent<UIScrollView>();
		GameObject swatch = Child(scroll, name);
		if (table) {
			swatch.AddComponent<UITable>().columns = 3;
		} else {
			swatch.AddComponent<UIGrid>();
		}
		return swatch;
	}

	CreateStickerSwatch Stickers(GameObject parent, GameObject button)
	{
		CreateStickerSwatch swatch = parent.AddComponent<CreateStickerSwatch>();
		// Thumbnail arrays match their sticker arrays by index: two stickers, two textures for
		// each group, one each for the common lists.
		swatch.numberForFree = 1;
		swatch.baseStickerButton = button;
		swatch.commonStickersFront = new[] { "Star" };
		swatch.commonThumbnailsFront = new Texture[] { new Texture2D(8, 8) };
		swatch.commonStickers = new[] { "Heart" };
		swatch.commonThumbnails = new Texture[] { new Texture2D(8, 16) };
		CreateStickerSwatch.GroupStickers ship = new CreateStickerSwatch.GroupStickers(), snow = new CreateStickerSwatch.GroupStickers();
		ship.group = PropertyGroup;
		ship.stickers = new[] { "Ship", "Anchor" };
		ship.thumbnails = new Texture[] { new Texture2D(16, 8), new Texture2D(8, 8) };
		snow.group = Group.Frozen;
		snow.stickers = new[] { "Snowflake", "Penguin" };
		snow.thumbnails = new Texture[] { new Texture2D(8, 8), new Texture2D(8, 8) };
		swatch.groupStickers = new[] { ship, snow };
		return swatch;
	}

	static CreateShapesSwatch.GroupShapes Shapes(Group group, params string[] names)
	{
		CreateShapesSwatch.GroupShapes shapes = new CreateShapesSwatch.GroupShapes();
		shapes.group = group;
		// Textures builds one white texture for each name, in the same order.
		shapes.extraShapes = Textures(names);
		return shapes;
	}

	static CreatePatternSwatch.GroupPatterns Patterns(Group group, params string[] names)
	{
		CreatePatternSwatch.GroupPatterns patterns = new CreatePatternSwatch.GroupPatterns();
		patterns.group = group;
		patterns.patternNames = names;
		// Names and thumbnails stay parallel because both come from the same list.
		patterns.thumbnail = Textures(names);
		return patterns;
	}

	static Texture[] Textures(params string[] names)
	{
		// Each texture comes from Plain in white and is typed as Texture for the arrays.
		return Array.ConvertAll(names, n => (Texture)Plain(n, Color.white));
	}

	/// <summary>
	/// A spoked wheel with its button prefab and the button that shows it (it hides itself once built).
	/// </summary>
	CreateSpokedWheelButtons SpokedWheel(Selection selection, string name, string[] sprites)
	{
		GameObject wheel = Child(ToolPanel(selection), name);
		CreateSpokedWheelButtons spoked = wheel.AddComponent<CreateSpokedWheelButtons>();
		spoked.spriteNames = sprites;
		// Clips follow the sprite names, one for each.
		spoked.audioClips = Array.ConvertAll(sprites, s => Clip(s, 0.3f));
		// The button prefab is named after the wheel plus "Button".
		spoked.basePatternButton = ObjectButton<SelectPatternButton>(name + "Button", 31);
		GameObject show = Child(ToolPanel(selection), "Show" + name);
		show.AddComponent<BoxCollider>();
		// The show button is a sibling of the wheel in the same panel and targets the wheel.
		UIButtonActivateNew activate = show.AddComponent<UIButtonActivateNew>();
		activate.target = wheel;
		return spoked;
	}

	/// <summary>
	/// A button prefab of the particle and spoked wheel swatches: ObjectButton/ObjectSprite under its root.
	/// </summary>
	GameObject ObjectButton<T>(string name, int group) where T : Component
	{
		GameObject root = Prefab(name);
		GameObject button = Child(root, "ObjectButton");
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIToggle>().group = group;
		button.AddComponent<UIPlaySound>();
		button.AddComponent<T>();
		Child(button, "ObjectSprite").AddComponent<UISprite>();
		// The root is returned, so the swatches clone the whole root and not only the clickable
		// child.
		return root;
	}

	/// <summary>
	/// A swatch button prefab: its thumbnail, the lock, and the unlocked child that takes the click.
	/// </summary>
	ToolUnlockControl SwatchButton(string name, int group, bool remembered)
	{
		GameObject button = Prefab(name);
		UITexture thumbnail = button.AddComponent<UITexture>();
		// Thumbnails are 200 by 200.
		thumbnail.width = thumbnail.height = 200;
		return LockedTool(button, group, remembered);
	}

	void PropertyUnlocks(ToolUnlockControl unlock, IAP frozenUnlock, IAP princessUnlock)
	{
		unlock.propertyOverride = true;
		// Three entries: Frozen opens with its own pack or frozenAll, Princess with its own pack
		// or princessAll, and the picture's group with cruiselinePack01.
		unlock.propertyUnlocks = new ToolUnlockControl.PropertyDependentUnlock[] {
			Property(Group.Frozen, frozenUnlock, IAP.frozenAll), Property(Group.Princess, princessUnlock, IAP.princessAll),
			Property(PropertyGroup, IAP.cruiselinePack01) };
	}

	static ToolUnlockControl.PropertyDependentUnlock Property(Group group, params IAP[] unlocks)
	{
		ToolUnlockControl.PropertyDependentUnlock property = new ToolUnlockControl.PropertyDependentUnlock();
		property.category = group;
		property.specificUnlocks = unlocks;
		return property;
	}

	/// <summary>
	/// A tool behind a ToolUnlockControl: the lock opens the store, the unlocked child is the toggle.
	/// </summary>
	ToolUnlockControl LockedTool(GameObject go, int group, bool remembered)
	{
		go.AddComponent<BoxCollider>();
		ToolUnlockControl unlock = go.AddComponent<ToolUnlockControl>();
		// Both arrays start empty rather than null; callers then replace them, as PropertyUnlocks
		// does.
		unlock.validUnlocks = new IAP[0];
		unlock.propertyUnlocks = new ToolUnlockControl.PropertyDependentUnlock[0];
		unlock.locked = Child(go, "Locked");
		unlock.locked.AddComponent<UISprite>().spriteName = "Lock";
		// The lock sprite's LockedItem carries the context "tools".
		unlock.locked.AddComponent<LockedItem>().context = "tools";
		unlock.unlocked = Child(go, "Unlocked");
		unlock.unlocked.AddComponent<UIToggle>().group = group;
		// Remembered tools get SaveAutoSelection marked as a sub child on the unlocked child.
		if (remembered) {
			unlock.unlocked.AddComponent<SaveAutoSelection>().isSubChild = true;
		}
		return unlock;
	}

	/// <summary>
	/// A brush button on a locked tool's unlocked child.
	/// </summary>
	static FingerPainting.Brush Brush(ToolUnlockControl unlock, string name)
	{
		// The brush button goes on the unlocked child, which takes the click.
		ButtonSetBrushSize button = unlock.unlocked.AddComponent<ButtonSetBrushSize>();
		button.Brush = NewBrush(name);
		return button.Brush;
	}

	static FingerPainting.Brush NewBrush(string name)
	{
		FingerPainting.Brush brush = new FingerPainting.Brush();
		// A single tip texture made by Plain from the name plus "Tip", in white.
		brush.brushTextures = new Texture[] { Plain(name + "Tip", Color.white) };
		return brush;
	}

	/// <summary>
	/// A prefab template on the UI layer, so that its clones' children take clicks too.
	/// </summary>
	GameObject Prefab(string name)
	{
		// Every template made through here sits under prefabs.
		GameObject go = Child(prefabs, name);
		go.layer = nguiLayer;
		return go;
	}
}
