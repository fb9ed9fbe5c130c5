// The example's scene builder, painting part: the canvas and what FingerPainting reads (its quads,
// cameras, brushes, checkboxes and tool bar), the secondary tool panels, the sticker manager, the
// room manager and the touch input.
using System;
using UnityEngine;

public partial class SceneBuilder
{
	public SecondaryPanelManager secondaryPanels;
	public GeometryStickerManagerCS stickers;
	public SceneManager rooms;

	/// <summary>
	/// The canvas, a quad in the XY plane facing the UI camera, scaled to its size, is made for a 4:3
	/// screen: 1024 UI pixels wide, in the stroke layers' aspect. FingerPaintingCanvasPosition fits it
	/// to the screen.
	/// </summary>
	public const float CanvasWidth = 1024f, CanvasHeight = 1024f * 1366f / 768f;

	partial void BuildPainting()
	{
		GameObject panel = paintingPanel.gameObject;
		GameObject canvas = fingerPainting.gameObject;
		canvas.transform.localScale = new Vector3(CanvasWidth, CanvasHeight, 1f);
		canvas.AddComponent<MeshFilter>().sharedMesh = Quad(1f);
		canvas.GetComponent<MeshCollider>().sharedMesh = canvas.GetComponent<MeshFilter>().sharedMesh;

		// The stroke space: y from -1 to 1 over the canvas height, x over the width in the same units.
		Transform uvSpace = Child(canvas, "UVSpace").transform;
		uvSpace.localScale = new Vector3(0.5f * CanvasHeight / CanvasWidth, 0.5f, 1f);
		fingerPainting.paintingUVSpaceTransform = uvSpace;

		fingerPainting.backgroundQuad = Quad(panel, "BackgroundQuad");
		fingerPainting.backgroundMaskQuad = Quad(panel, "BackgroundMaskQuad");
		fingerPainting.lineOverlayQuad = Quad(panel, "LineOverlayQuad");
		fingerPainting.backgroundRenderCam = colouringManager.backgroundCamera;
		fingerPainting.brushMaterialTemplate = new Material(Shader.Find("Brush"));
		fingerPainting.brushShaderTintable = Shader.Find("BrushTintable");
		fingerPainting.brushShaderNonTintable = Shader.Find("BrushNonTintable");
		fingerPainting.brushShaderOverlay = Shader.Find("BrushOverlay");
		fingerPainting.brushShaderEraser = Shader.Find("BrushEraser");
		fingerPainting.brushClips = new AudioClip[0];
		fingerPainting.particleTrail = Child(panel, "ParticleTrail").AddComponent<ParticleSystem>();
		fingerPainting.extraGlueParticles = Child(panel, "ExtraGlueParticles").AddComponent<ParticleSystem>();
		fingerPainting.nullTool = new FingerPainting.Brush();
		fingerPainting.defaultStartColour = Color.red;
		fingerPainting.defaultStartColourSecondary = Color.yellow;

		GameObject toolBar = Child(panel, "ToolBar");
		toolBar.transform.localPosition = new Vector3(0f, -583f, 0f);
		fingerPainting.toolBarCollider = toolBar.AddComponent<BoxCollider>();
		fingerPainting.toolBarCollider.size = new Vector3(CanvasWidth, 200f, 1f);
		fingerPainting.topOfToolBarTransform = Child(toolBar, "Top").transform;
		FingerPaintingCanvasPosition canvasPosition = panel.transform.Find("CanvasAnchor").gameObject.AddComponent<FingerPaintingCanvasPosition>();
		canvasPosition.toolBarCollider = fingerPainting.toolBarCollider;
		canvasPosition.fingerPainting = fingerPainting;

		// The brush buttons of toggle group 1: the pencil pointer, the default brush, magic and camera.
		fingerPainting.paintBrushToggle = Toggle(toolBar, "PaintBrushTool", 1);
		fingerPainting.defaultBrushButton = BrushButton(toolBar, "DefaultBrush", 1);
		fingerPainting.magicPaintingButton = BrushButton(toolBar, "MagicBrush", 1);
		fingerPainting.cameraButton = BrushButton(toolBar, "CameraTool", 1);
		fingerPainting.cameraButton.Brush.isCamera = true;
		fingerPainting.glueTrailBrush = BrushButton(toolBar, "GlueTrail", 0);
		fingerPainting.glueTrailBrush.Brush.dynamicBrushType = FingerPainting.DynamicBrushType.GluePaint;
		fingerPainting.symmetryCheckbox = Toggle(toolBar, "Symmetry", 0);

		GameObject backgrounds = Child(panel, "BackgroundSwatch");
		backgrounds.SetActive(false);
		backgrounds.AddComponent<UIGrid>();
		fingerPainting.backgrounds = backgrounds.AddComponent<CreateBackgroundSwatch>();
		fingerPainting.backgrounds.categories = new CreateBackgroundSwatch.CategoryBackgrounds[0];

		// One sliding panel for each secondary selection, in the enum's order.
		GameObject tools = Child(panel, "SecondaryPanels");
		secondaryPanels = tools.AddComponent<SecondaryPanelManager>();
		secondaryPanels.openSecondaryPanelClip = Clip("PanelOpen", 0.3f);
		secondaryPanels.closeSecondaryPanelClip = Clip("PanelClose", 0.3f);
		secondaryPanels.currentActivePanel = SecondaryPanelManager.SecondarySelection.none;
		string[] selections = Enum.GetNames(typeof(SecondaryPanelManager.SecondarySelection));
		secondaryPanels.secondaryPanels = new GameObject[selections.Length - 1];
		for (int i = 0; i < selections.Length - 1; i++) {
			GameObject tool = Child(tools, selections[i]);
			TweenPosition slide = tool.AddComponent<TweenPosition>();
			slide.to = new Vector3(0f, 300f, 0f);
			slide.duration = 0.3f;
			slide.enabled = false;
			tool.AddComponent<AutoSelectTool>();
			secondaryPanels.secondaryPanels[i] = tool;
		}

		GameObject stickerManager = Root("GeometryStickers");
		stickers = stickerManager.AddComponent<GeometryStickerManagerCS>();
		stickers.uiCamera = uiCamera;
		stickers.stickerCamera = colouringManager.stickerCamera;
		stickers.activeStickerControl = Child(panel, "StickerControl");
		stickers.outlineMaterial = new Material(Shader.Find("Outline"));

		rooms = Root("SceneManager").AddComponent<SceneManager>();
		rooms.currentlySelectedScene = SceneManager.SceneId.CreativityStudio;
		rooms.sceneDescriptions = new SceneManager.SceneDescription[0];

		GameObject touch = Root("EasyTouch");
		touch.AddComponent<EasyTouch>();
		touch.AddComponent<FingerGestures>();
	}

	UIToggle Toggle(GameObject parent, string name, int group)
	{
		UIToggle toggle = Child(parent, name).AddComponent<UIToggle>();
		toggle.group = group;
		return toggle;
	}

	ButtonSetBrushSize BrushButton(GameObject parent, string name, int group)
	{
		ButtonSetBrushSize button = Toggle(parent, name, group).gameObject.AddComponent<ButtonSetBrushSize>();
		button.Brush = new FingerPainting.Brush();
		button.Brush.brushTextures = new Texture[] { Plain(name + "Tip", Color.white) };
		return button;
	}

	Transform Quad(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<MeshFilter>().sharedMesh = Quad(1f);
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		return go.transform;
	}

	/// <summary>
	/// A square of the given size in the XY plane.
	/// </summary>
	static Mesh Quad(float size)
	{
		float h = size / 2f;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-h, -h, 0), new Vector3(h, -h, 0), new Vector3(h, h, 0), new Vector3(-h, h, 0) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		return mesh;
	}
}
