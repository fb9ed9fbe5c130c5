/*
 * Drives the painting scene through simulated clicks, drags and slider moves, then checks which
 * brush, colour, pattern, lock and panel state results. Every test starts through Open, which
 * builds a new scene, stores the language and locale preferences before it loads, lets four
 * seconds of startup run, then opens either the blank canvas or the first cruise picture and runs
 * one more second. The helpers read swatches back in child order: each button's locked overlay,
 * each thumbnail's texture name, and how often a clip has been played.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Group = ColouringManager.ColourPaletteGroup;
using Selection = SecondaryPanelManager.SecondarySelection;

// Choosing tools and colours, and the tool swatches built for the picture's group.
public class ToolsTests
{
	/// <summary>
	/// Only "BlankCanvas" is told apart here: any other string, including the picture path the
	/// tests pass, opens Cruise01's first picture. The locale defaults to empty, and both
	/// preferences are written before Load so they are in place while the scene starts.
	/// </summary>
	static SceneBuilder Open(string button, string locale = "")
	{
		SceneBuilder scene = StartupTests.NewScene();
		PlayerPrefs.SetString("YourLanguageKey", "en");
		PlayerPrefs.SetString("YourLocaleKey", locale);
		scene.Load();
		// Four seconds of simulated time pass before the first click so the startup screen can
		// finish.
		Host.Run(4f);
		if (button == "BlankCanvas") {
			Click("BlankCanvas");
		} else {
			// Two clicks: the group first, then the first cell of its line-art grid.
			Click("Cruise01");
			Click("LineArtGrid/#0");
		}
		Host.Run(1f);
		return scene;
	}

	/// <summary>
	/// A name such as "ColourSwatch/#1" is checked elsewhere against child 1 of that swatch, so
	/// "#n" picks a child by index.
	/// </summary>
	static void Click(string name) { Program.Perform("click " + name); }
	/// <summary>
	/// Counts matching entries in Host.SoundsPlayed, so an expected 1 means the clip appears once
	/// in that list.
	/// </summary>
	static int Played(string clip) { return Host.SoundsPlayed.Count(c => c.name == clip); }
	static Transform Child(Component parent, int index) { return parent.transform.GetChild(index); }

	/// <summary>
	/// GetComponentsInChildren without true skips inactive objects, so a hidden button adds no
	/// entry; the order is hierarchy order, matching the swatch's buttons.
	/// </summary>
	static bool[] Locks(Component swatch)
	{
		return swatch.GetComponentsInChildren<ToolUnlockControl>().Select(t => t.locked.activeSelf).ToArray();
	}

	static string[] Thumbnails(Component swatch)
	{
		// Each unlock control's own UITexture supplies the thumbnail, so this lines up one to one
		// with Locks.
		return swatch.GetComponentsInChildren<ToolUnlockControl>().Select(t => t.GetComponent<UITexture>().mainTexture.name).ToArray();
	}

	[Fact]
	public void ToolsOpenTheirPanelsAndSelectTheirBrushes()
	{
		SceneBuilder scene = Open("LineArtGrid/#0");
		GameObject brushPanel = scene.secondaryPanels.secondaryPanels[(int)Selection.basicBrushes];
		Transform brushTool = scene.toolButtons.transform.Find("BrushTool");
		Vector3 lowered = brushTool.localPosition;
		// The tool is clicked twice, yet only one PanelOpen sound is expected afterwards.
		Click("BrushTool");
		Click("BrushTool");
		Host.Run(0.5f);
		// Half a second later the brush panel sits at y 300 and the chosen tool is raised by (20,
		// 80, 0) from the position recorded before the clicks.
		Assert.Equal(new Vector3(0f, 300f, 0f), brushPanel.transform.localPosition);
		Assert.Equal(1, Played("PanelOpen"));
		Assert.Equal(lowered + new Vector3(20f, 80f, 0f), brushTool.localPosition);

		Click("BasicBrushes/Marker");
		// Assert.Same requires the painter to hold the button's own Brush object, not a copy with
		// equal fields.
		FingerPainting.Brush marker = GameObject.Find("BasicBrushes/Marker").GetComponent<ButtonSetBrushSize>().Brush;
		Assert.Same(marker, scene.fingerPainting.currentActiveBrush);
		Assert.Equal(new[] { "markerSprite" }, scene.brushSelector.brushSprites.Where(s => s.activeSelf).Select(s => s.name).ToArray());
		Assert.Equal("MarkerStroke", scene.fingerPainting.brushClips[0].name);
		// The size button cycles: the first click gives scale 1, the second 0.33.
		Click("SizeButtons");
		Assert.Equal(1f, scene.fingerPainting.currentBrushSizeScale);
		Click("SizeButtons");
		Assert.Equal(0.33f, scene.fingerPainting.currentBrushSizeScale);
		// A slider value of 0.1 is expected to give a brush scale of 0.2.
		Program.Perform("slide SizeSlider 0.1");
		Assert.Equal(0.2f, scene.fingerPainting.currentBrushSizeScale);

		// The next tool closes the panel, lowers the last tool and logs its time; the pattern panel
		// selects its remembered (first) pattern, and a second pattern releases the first one's.
		Click("PatternTool");
		// Straight after the click the panel is somewhere between open (300) and closed (0), so
		// the close is animated rather than instant.
		Assert.InRange(brushPanel.transform.localPosition.y, 1f, 299f);
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, brushPanel.transform.localPosition);
		Assert.Equal(1, Played("PanelClose"));
		Assert.Equal(lowered, brushTool.localPosition);
		// Only the event's prefix, which carries the panel's selection name, is checked; the timed
		// value after it is not.
		Assert.Contains(Analytics.Events, e => e.StartsWith("ELVOFENAnalyticsTimedEvent(basicBrushes, "));
		FingerPainting.Brush stripes = scene.fingerPainting.currentActiveBrush;
		Assert.Equal("Stripes", stripes.patternName);
		// A width of 8 shows the pattern texture was actually loaded onto the brush.
		Assert.Equal(8, stripes.patternTexture.width);
		Click("PatternSwatch/#1");
		Assert.Equal("Dots", scene.fingerPainting.currentActiveBrush.patternName);
		// The earlier Brush object keeps its pattern name, but its texture is cleared once another
		// pattern takes over.
		Assert.Null(stripes.patternTexture);

		// Leaving and coming back re-selects the remembered pattern; painting closes the panel.
		Click("BrushTool");
		Click("PatternTool");
		Assert.Equal("Dots", scene.fingerPainting.currentActiveBrush.patternName);
		Program.Perform("drag 300 700 400 800");
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, scene.secondaryPanels.secondaryPanels[(int)Selection.pattern].transform.localPosition);

		// A locked pattern opens the store instead; the stylus keeps the tool last chosen.
		Click("PatternSwatch/#2");
		Host.Run(1f);
		// The locked swatch leaves the active brush alone: Dots is still selected after the store
		// appears.
		Assert.Equal(Vector3.zero, scene.storePanel.transform.localPosition);
		Assert.Equal("Dots", scene.fingerPainting.currentActiveBrush.patternName);
		Click("DefaultBrush");
		// The stylus records the default brush button's transform as its current tool.
		Assert.Same(scene.fingerPainting.defaultBrushButton.transform, StylusInput.Instance.currentTool);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));
	}

	[Fact]
	public void ToolsShowForThePicturesGroupAndTheWheelOptionIsChecked()
	{
		SceneBuilder scene = Open("LineArtGrid/#0");
		// The cruise picture's group gives two particle brushes in this order.
		Assert.Equal(new[] { "Sparkles", "Bubbles" }, scene.particleBrushes.GetComponentsInChildren<ParticleBrushProperties>().Select(b => b.name).ToArray());
		Assert.Equal(new[] { "Kaleidoscope", "Gradient" }, scene.specialBrushes.GetComponentsInChildren<ToolUnlockControl>().Select(b => b.name).ToArray());
		// Kaleidoscope, the special panel's first tool, is locked; that is why the SpecialTool
		// click below leaves the brush unchanged.
		Assert.Equal(new[] { true, false }, Locks(scene.specialBrushes));
		// Panels whose remembered (first) tool is locked select nothing: the brush stays.
		FingerPainting.Brush brush = scene.fingerPainting.currentActiveBrush;
		Click("SpecialTool");
		Assert.Same(brush, scene.fingerPainting.currentActiveBrush);
		Click("GlueTool");
		Assert.True(Locks(scene.glueSwatch)[0]);
		Assert.Same(brush, scene.fingerPainting.currentActiveBrush);

		// The checked option shows checkedBackground and hides its Icon; choosing another one
		// reverses both for the option it replaces.
		GameObject pencils = GameObject.Find("PencilsOption"), crayons = GameObject.Find("CrayonsOption");
		Assert.True(pencils.transform.Find("checkedBackground").gameObject.activeSelf);
		Assert.Equal("Pencils", pencils.transform.Find("checkedBackground").GetComponent<UISprite>().spriteName);
		Click("CrayonsOption");
		Assert.True(crayons.transform.Find("checkedBackground").gameObject.activeSelf);
		Assert.False(crayons.transform.Find("Icon").gameObject.activeSelf);
		Assert.False(pencils.transform.Find("checkedBackground").gameObject.activeSelf);
		Assert.True(pencils.transform.Find("Icon").gameObject.activeSelf);
		// Choosing crayons leaves the wheel on its Colours option set.
		Assert.Equal(WheelSelectorRotate.WheelToolOptionSet.Colours, scene.toolWheel.optionSet);
	}

	[Fact]
	public void PencilsSetTheColoursAndCustomColoursComeAndGo()
	{
		SceneBuilder scene = Open("LineArtGrid/#0");
		FingerPainting painter = scene.fingerPainting;
		Click("ColourTool");
		Click("ColourSwatch/#1");
		// (0, 0.6, 0.8) is the same colour as the Color32 (0, 153, 204) checked later, since 153 /
		// 255 = 0.6 and 204 / 255 = 0.8.
		Color sea = new Color(0f, 0.6f, 0.8f);
		Assert.Equal(sea, painter.currentActiveColour);
		Assert.Same(Child(scene.colourSwatch, 1), scene.colourSwatch.currentSelectedColour);
		// A palette colour cannot be removed, so the Remove button is disabled while it is
		// selected.
		Assert.False(GameObject.Find("RemoveColour").GetComponent<UIButton>().isEnabled);
		// One frame passes so the tool tip and both colour displays pick up the new colour before
		// they are read.
		Host.Step();
		Assert.Equal(sea, GameObject.Find("ColourTool/Tip").GetComponent<UISprite>().color);
		Assert.Equal(sea, scene.primaryColour.GetComponent<UISprite>().color);
		Assert.Equal(sea, scene.secondaryColour.GetComponent<UISprite>().color);
		Click("ColourSwatch/#2");
		Host.Step();
		// Picking the black swatch also tints the size button's dot black.
		Assert.Equal(Color.black, GameObject.Find("SizeButtons/Dot").GetComponent<UISprite>().color);

		// AddColour creates a custom colour at child 6; unlike palette colours it enables
		// RemoveColour.
		Click("AddColour");
		Click("ColourSwatch/#6");
		Assert.Equal(new Color(1f, 0.6f, 0f), painter.currentActiveColour);
		Assert.True(GameObject.Find("RemoveColour").GetComponent<UIButton>().isEnabled);
		Click("RemoveColour");
		Host.Step();
		// After removal the swatch holds six children again.
		Assert.Equal(6, scene.colourSwatch.transform.childCount);

		// A two-colour brush takes the secondary colour from the secondary display.
		Click("SpecialTable/Gradient");
		Click("SecondaryColour");
		Click("ColourSwatch/#0");
		Host.Step();
		// With the secondary display chosen, swatch 0's colour goes to the secondary slot while
		// the primary keeps the custom orange.
		Assert.Equal(new Color(0f, 0.2f, 0.4f), painter.currentActiveSecondaryColour);
		Assert.Equal(new Color(1f, 0.6f, 0f), painter.currentActiveColour);
		Assert.Equal(new Color(0f, 0.2f, 0.4f), scene.secondaryColour.GetComponent<UISprite>().color);

		// The wheel's pencils; a tool without colour turns the displays teal and off.
		Transform wheelPencil = GameObject.Find("Spoke003/Holder/Button003/PencilButtonPrefab").transform;
		// The pencil on spoke 3 uses sprite WheelColour3 and sets colors[3] of the wheel's colour
		// list, so spoke index and colour index match.
		Assert.Equal("WheelColour3", wheelPencil.Find("TintedPencilSprite").GetComponent<UISprite>().spriteName);
		Click("PrimaryColour");
		Click("Spoke003/Holder/Button003/PencilButtonPrefab");
		Assert.Equal(scene.wheelItems.colourButtonRoot.GetComponent<CreateWheelColourButtons>().colors[3], painter.currentActiveColour);
		Click("StickerTool");
		Host.Step();
		// A tool without colour turns the primary display teal, (26, 193, 185) in bytes, and
		// disables the secondary display's collider.
		Assert.Equal(new Color(26 / 255f, 193 / 255f, 185 / 255f), scene.primaryColour.GetComponent<UISprite>().color);
		Assert.False(scene.secondaryColour.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void ColourSwatchListsTheGroupPaletteThenTheBaseThenAddAndRemove()
	{
		SceneBuilder scene = Open("BlankCanvas");
		Transform swatch = scene.colourSwatch.transform;
		// On the blank canvas the group's five palette colours come first, then AddColour at child
		// 5 and RemoveColour at child 6.
		Assert.Equal(new[] { Color.red, Color.green, Color.blue, Color.white, Color.black }, Enumerable.Range(0, 5).Select(i => swatch.GetChild(i).GetComponent<UISprite>().color).ToArray());
		Assert.Equal(new[] { "AddColour", "RemoveColour" }, new[] { swatch.GetChild(5).name, swatch.GetChild(6).name });

		// The sprite keeps the palette's alpha; the pencil's colour is opaque.
		SceneBuilder cruise = Open("LineArtGrid/#0");
		Transform sea = Child(cruise.colourSwatch, 1);
		// The swatch sprite keeps the palette alpha of 0.5 while the pencil's untinted colour has
		// alpha 255.
		Assert.Equal(0.5f, sea.GetComponent<UISprite>().alpha);
		Assert.Equal(new Color32(0, 153, 204, 255), sea.GetComponent<PencilButtonSetBrushColour>().untintedColour);
	}

	[Fact]
	public void SwatchesBuildTheGroupsToolsAndTheirButtonsWork()
	{
		// The "GB" locale is set before load and decides the letter wheel's last clip further
		// down.
		SceneBuilder scene = Open("LineArtGrid/#0", "GB");
		Assert.Equal(new[] { "Stripes", "Dots", "Stars" }, Thumbnails(scene.patternSwatch));
		// Only the third pattern, Stars, is locked for this group.
		Assert.Equal(new[] { false, false, true }, Locks(scene.patternSwatch));
		Assert.Equal(new[] { "Anchor", "Lifebuoy", "Circle", "Square" }, Thumbnails(scene.shapesSwatch));
		Assert.Equal(new[] { "GlueWaves", "GlueGold", "GlueSilver", "GlueRainbow" }, Thumbnails(scene.glueSwatch));
		Assert.Equal(new[] { "Star", "Ship", "Anchor", "Heart" }, scene.stickerSwatch.GetComponentsInChildren<StickerButton>().Select(b => b.spritePrefab).ToArray());

		// Sticker thumbnails by aspect: 230 high in a table, the prefab's width in a grid.
		UITexture tableShip = Child(scene.stickerSwatch, 1).GetComponent<UITexture>(), gridShip = Child(scene.messageSwatch, 1).GetComponent<UITexture>();
		// The ship is twice as wide as it is high: in the table it is 230 high and 460 wide, in
		// the grid 200 wide and 100 high.
		Assert.Equal(new[] { 460, 230, 200, 100 }, new[] { tableShip.width, tableShip.height, gridShip.width, gridShip.height });
		Assert.Equal(400, Child(scene.messageSwatch, 3).GetComponent<UITexture>().height);

		// A free glue from the swatch paints a trail whose particles become glitter.
		Click("GlueTool");
		Click("GlueSwatch/#1");
		Program.Perform("drag 300 700 400 700");
		// Dragging with a free glue must leave live particles in the playground system.
		Assert.True(UnityEngine.Object.FindObjectOfType<ParticlePlayground.PlaygroundParticlesC>().particleCount > 0);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error:"));

		// The particle buttons hand their prefab to the sticker manager.
		Click("ParticleStickers/Button001/ObjectButton");
		// Button001 hands over particlePrefabs[1], and its press plays the Stars clip once.
		Assert.Same(scene.particleSwatch.particlePrefabs[1], scene.stickers.ParticlePrefab);
		Assert.Equal(1, Played("Stars"));

		// The spoked wheel spreads its buttons and hides itself; its buttons apply their pattern.
		Transform wheel = scene.patternWheel.transform;
		Assert.False(wheel.gameObject.activeSelf);
		// Four buttons spread evenly: 360 / 4 = 90 degrees per spoke, rounded so small float error
		// does not matter.
		Assert.Equal(new[] { 0f, 90f, 180f, 270f }, Enumerable.Range(0, 4).Select(i => Mathf.Round(wheel.GetChild(i).localEulerAngles.z)).ToArray());
		Assert.Equal(-270f, wheel.GetChild(1).localPosition.z);
		// The wheel is hidden, so true is needed to reach its sounds; with the GB locale the last
		// letter's clip is "Zed".
		Assert.Equal(new[] { "A", "B", "Zed" }, scene.letterWheel.GetComponentsInChildren<UIPlaySound>(true).Select(p => p.audioClip.name).ToArray());
		PlayerPrefs.SetString("YourLocaleKey", "US");
		Assert.False(CreateSpokedWheelButtons.CountrySaysZedProperlyNotZee());
		Click("ShowPatternWheel");
		Click("PatternWheel/Button001/ObjectButton");
		FingerPainting.Brush brush = scene.fingerPainting.currentActiveBrush;
		Assert.NotNull(brush.patternTexture);
		Assert.Equal(Color.white, brush.brushColour);
		// Disabling and enabling the wheel and stepping a frame makes it set its toggles again,
		// and only button 1, the pattern just chosen, comes back on.
		wheel.gameObject.SetActive(false);
		wheel.gameObject.SetActive(true);
		Host.Step();
		Assert.Equal(new[] { false, true, false, false }, wheel.GetComponentsInChildren<UIToggle>().Select(t => t.value).ToArray());

		// The letter panel selects its own brush, and a letter textures that brush alone.
		Click("LetterTool");
		Click("ShowLetterWheel");
		Click("LetterWheel/Button002/ObjectButton");
		Assert.Same(GameObject.Find("LetterBrush").GetComponent<ButtonSetBrushSize>().Brush, scene.fingerPainting.currentActiveBrush);
		Assert.Equal("LetterZ", scene.fingerPainting.currentActiveBrush.brushTextures[0].name);
		// The letter texture is set on the letter brush only; the pattern brush chosen earlier
		// keeps a texture not named LetterZ.
		Assert.NotEqual("LetterZ", brush.brushTextures[0].name);

		// Shapes are built again for a new picture, here the blank canvas.
		scene.colouringManager.StartCoroutine(scene.colouringManager.LoadAssetBundle("blank"));
		Host.Step();
		scene.paintingLoader.SetPictureId(new ColouringManager.PictureId(Group.Blank, "01"));
		Host.Step();
		Assert.Equal(new[] { "Snowman", "Igloo", "Crown", "Circle", "Square" }, Thumbnails(scene.shapesSwatch));
	}

	[Fact]
	public void SwatchesBuiltAgainStartAtTheFirstSlotAndAReversedWheelKeepsItsPatterns()
	{
		SceneBuilder scene = Open("LineArtGrid/#0");
		// Enabled again, a swatch lays its new buttons out from the first slot.
		foreach (Component swatch in new Component[] { scene.patternSwatch, scene.shapesSwatch, scene.stickerSwatch }) {
			// Each swatch's first button position is read before the swatch is disabled, then
			// compared once it is enabled again.
			Vector3 first = Child(swatch, 0).localPosition;
			swatch.gameObject.SetActive(false);
			Host.Step();
			swatch.gameObject.SetActive(true);
			Host.Step();
			Assert.Equal(first, Child(swatch, 0).localPosition);
		}

		// A reversed pattern wheel keeps each sprite with its own pattern.
		GameObject go = new GameObject("ReversedWheel");
		// The object starts inactive, so Unity does not run the component's Awake or OnEnable
		// until every field below is set and it is activated.
		go.SetActive(false);
		CreateSpokedWheelButtons wheel = go.AddComponent<CreateSpokedWheelButtons>();
		wheel.hackReverseTheDataAtRuntimeStupid = true;
		wheel.typeToCreate = CreateSpokedWheelButtons.TypeToCreate.Patterns;
		wheel.basePatternButton = scene.patternWheel.basePatternButton;
		wheel.spriteNames = new[] { "Stripes", "Dots" };
		wheel.patternNames = new[] { "Stripes", "Dots" };
		// An empty texture array and two empty clip slots are enough for two pattern buttons to be
		// built.
		wheel.patternTextures = new Texture2D[0];
		wheel.audioClips = new AudioClip[2];
		go.SetActive(true);
		// With the data reversed, the buttons come out as Dots then Stripes, each sprite still
		// paired with its own pattern name.
		Assert.Equal(new[] { "Dots", "Stripes" }, go.GetComponentsInChildren<SelectPatternButton>(true).Select(b => b.patternName).ToArray());
	}

	[Fact]
	public void ToolsAreAvailableForThePicturesGroupAndABlankPageTakesAllButTheCruises()
	{
		Open("LineArtGrid/#0");
		ColouringManager manager = ColouringManager.Instance;
		// A cruise picture makes only its own group's tools available, and not even Blank's.
		Assert.True(manager.CheckToolAvailable(Group.Cruise01));
		Assert.False(manager.CheckToolAvailable(Group.Frozen));
		Assert.False(manager.CheckToolAvailable(Group.Blank));

		Open("BlankCanvas");
		manager = ColouringManager.Instance;
		// On the blank canvas every non-cruise group's tools are available and all three cruise
		// groups' are not.
		Assert.Equal(new[] { true, true, true, false, false, false }, new[] { Group.Frozen, Group.Princess, Group.Blank, Group.Cruise01, Group.Cruise02, Group.Cruise03 }.Select(manager.CheckToolAvailable).ToArray());
		Assert.True(manager.CheckBlank(Group.Cind));
		Assert.False(manager.CheckBlank(Group.Cruise01));
	}

	[Fact]
	public void EachGroupHasItsFreeCountAndGlueCountsOnlyTheCommonOnes()
	{
		SceneBuilder scene = Open("BlankCanvas");
		Assert.Equal(new[] { "Flakes", "Ice", "Stripes" }, Thumbnails(scene.patternSwatch));
		Assert.Equal(new[] { false, false, true }, Locks(scene.patternSwatch));
		Assert.Equal(new[] { false, true, false, false, false }, Locks(scene.shapesSwatch));
		Assert.Equal(new[] { "GlueIce", "GlueGold", "GlueSilver", "GlueRainbow" }, Thumbnails(scene.glueSwatch));
		// Glue: the first and last are locked, while the two common ones in the middle are free.
		Assert.Equal(new[] { true, false, false, true }, Locks(scene.glueSwatch));
		Assert.Equal(new[] { false, false, true, false }, Locks(scene.stickerSwatch));
	}

	[Fact]
	public void PropertyUnlocksCountForTheToolsGroupOrAnyGroupOnABlankPage()
	{
		SceneBuilder scene = Open("BlankCanvas");
		ParticleBrushProperties[] brushes = scene.particleBrushes.GetComponentsInChildren<ParticleBrushProperties>(true);
		// GetComponentsInChildren(true) finds four brushes including the inactive third one; Locks
		// skips that one and returns three entries.
		Assert.Equal(new[] { true, true, false, true }, brushes.Select(b => b.gameObject.activeSelf).ToArray());
		Assert.Equal(new[] { false, true, true }, Locks(scene.particleBrushes));

		// Closing the store checks the locks again: another group's unlock leaves the frozen shape
		// locked, but frees the brushes that take any group's unlock on a blank page.
		UnityPurchasing.TestMarkBought("princessShapes");
		UnityPurchasing.TestMarkBought("frozenMagicBrushes");
		Host.Step();
		Assert.Equal(new[] { false, true, false, false, false }, Locks(scene.shapesSwatch));
		Click("CloseStore");
		Assert.Equal(new[] { false, true, false, false, false }, Locks(scene.shapesSwatch));
		Assert.Equal(new[] { false, false, false }, Locks(scene.particleBrushes));
		// Once the frozen group's own shapes are bought, the frozen shape at index 1 is freed as
		// well.
		UnityPurchasing.TestMarkBought("frozenShapes");
		Click("CloseStore");
		Assert.Equal(new[] { false, false, false, false, false }, Locks(scene.shapesSwatch));
	}

	[Fact]
	public void TheWheelMovesItsButtonsRoundTheSpokesByWholeSlots()
	{
		SceneBuilder scene = Open("LineArtGrid/#0");
		// Returns the name of the first button under the spoke's holder, or "" when the holder is
		// empty.
		Func<int, string> onSpoke = i => scene.wheelItems.spokes[i].transform.GetChild(0).childCount == 0 ? "" : scene.wheelItems.spokes[i].transform.GetChild(0).GetChild(0).name;
		// Spoke 0 is empty, spokes 1 to 9 hold Button001 to Button009 and spoke 10 holds
		// Button000.
		Assert.Equal(new[] { "", "Button001", "Button009", "Button000" }, new[] { 0, 1, 9, 10 }.Select(onSpoke).ToArray());

		// An 80-unit drag moves the wheel one whole slot; the root's z is 40 minus one slot of 360
		// / 11 ≈ 32.73, about 7.27 degrees.
		Program.Perform("uidrag WheelDrag 80 0");
		Host.Step();
		Assert.Equal(1, scene.toolWheel.offsetNumber);
		Assert.Equal(new[] { "", "Button002", "Button001" }, new[] { 0, 1, 10 }.Select(onSpoke).ToArray());
		Assert.Equal(40f - 360f / 11f, scene.wheelItems.spokeRoot.transform.localEulerAngles.z, 2);

		// A further 60 units bring the offset to 2, moving each button on one more spoke.
		Program.Perform("uidrag WheelDrag 60 0");
		Host.Step();
		Assert.Equal(2, scene.toolWheel.offsetNumber);
		Assert.Equal(new[] { "", "Button003", "Button002" }, new[] { 0, 1, 10 }.Select(onSpoke).ToArray());

		// Backwards past zero the buttons wrap round.
		Program.Perform("uidrag WheelDrag -220 0");
		Host.Step();
		Assert.Equal(-2, scene.toolWheel.offsetNumber);
		Assert.Equal(new[] { "", "Button009", "Button008" }, new[] { 0, 1, 10 }.Select(onSpoke).ToArray());
	}
}
