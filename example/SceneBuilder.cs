// The example's scene builder: makes the objects that the app's scenes would hold, with the fields
// that the scenes would set (only what the examples and tests need). The example program and the
// tests use it.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public partial class SceneBuilder
{
	public GameObject uiRoot;
	public Camera uiCamera;
	public ColouringManager colouringManager;
	public FingerPainting fingerPainting;
	public UIPanel splashPanel;
	public UIPanel titlePanel;
	public UIPanel paintingPanel;

	/// <summary>
	/// Holds the prefabs: an inactive object that is never loaded, so its children only serve as
	/// templates for Instantiate.
	/// </summary>
	public GameObject prefabs;

	readonly int nguiLayer = LayerMask.NameToLayer("NGUI");
	readonly System.Collections.Generic.List<GameObject> roots = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// A new app start: the engine is reset and the data folders point at dataFolder and at the
	/// StreamingAssets and Resources shipped beside the program.
	/// </summary>
	public SceneBuilder(string dataFolder)
	{
		Host.PersistentDataPath = dataFolder;
		Host.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		Host.Reset();
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		// The app's statics start afresh, as in a new process: no event handlers, flags at their start.
		foreach (Type type in typeof(ColouringManager).Assembly.GetTypes()) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!type.ContainsGenericParameters && typeof(Delegate).IsAssignableFrom(field.FieldType)) {
					field.SetValue(null, null);
				}
			}
		}
		ColouringManager.isStarted = false;
		NGUISwitchMenu.panelHistory.Clear();
		TitleScreenInit.hasIdlePromptPlayed = false;
		LineArtSelection.hasLockedClipPlayed = false;

		BuildUIRoot();
		BuildColouringManager();
		BuildSplash();
		// Each part of the app has its own file of this class.
		BuildPages();
		BuildPainting();
		BuildStore();
		BuildMenus();
		BuildBrushes();
		BuildTools();
		BuildBackgroundsAndStickers();
		BuildPortfolio();
	}

	partial void BuildPages();
	partial void BuildPainting();
	partial void BuildStore();
	partial void BuildMenus();
	partial void BuildBrushes();
	partial void BuildTools();
	partial void BuildBackgroundsAndStickers();
	partial void BuildPortfolio();

	/// <summary>
	/// Loads the scene: every root built inactive is activated, so Awake runs once all fields are set.
	/// </summary>
	public void Load()
	{
		foreach (GameObject root in roots) {
			root.SetActive(true);
		}
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go;
	}

	Camera AddCamera(GameObject go, int cullingMask)
	{
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 1f;
		cam.cullingMask = cullingMask;
		return cam;
	}

	/// <summary>
	/// A panel under the UI camera, as in NGUI's 2D root.
	/// </summary>
	UIPanel Panel(string name, bool active)
	{
		GameObject go = Child(uiCamera.gameObject, name);
		go.SetActive(active);
		return go.AddComponent<UIPanel>();
	}

	void BuildUIRoot()
	{
		uiRoot = Root("UI Root (2D) Portrait");
		uiRoot.layer = nguiLayer;
		uiRoot.AddComponent<UIRoot>();
		GameObject cameraObject = Child(uiRoot, "Camera");
		uiCamera = AddCamera(cameraObject, 1 << nguiLayer);
		// The UI camera sees both sides of the UI plane, as NGUI's 2D camera does, so rays hit it.
		uiCamera.nearClipPlane = -10f;
		uiCamera.farClipPlane = 10f;
		cameraObject.AddComponent<UICamera>();
		AddCamera(Child(uiRoot, "StrokeCamera"), 1 << LayerMask.NameToLayer("FingerPaintingStaticStrokes"));
		AddCamera(Child(uiRoot, "StrokeCameraDoNotClear"), 1 << LayerMask.NameToLayer("FingerPaintingStaticStrokes"));

		titlePanel = Panel("TitlePanel", false);
		paintingPanel = Panel("PaintingPanel", false);
		GameObject zoom = Child(Child(paintingPanel.gameObject, "CanvasAnchor"), "Zoom");
		GameObject pan = Child(zoom, "Pan");
		GameObject canvas = Child(pan, "FingerPainting");
		canvas.AddComponent<MeshRenderer>();
		canvas.AddComponent<MeshCollider>();
		fingerPainting = canvas.AddComponent<FingerPainting>();
		fingerPainting.uiCamera = uiCamera;
	}

	void BuildColouringManager()
	{
		GameObject go = Root("ColouringManager");
		colouringManager = go.AddComponent<ColouringManager>();
		colouringManager.fingerPainting = fingerPainting;
		colouringManager.strokeCamera = uiRoot.transform.Find("StrokeCamera").GetComponent<Camera>();
		colouringManager.strokeCameraDoNotClear = uiRoot.transform.Find("StrokeCameraDoNotClear").GetComponent<Camera>();
		colouringManager.stickerCamera = AddCamera(Child(go, "StickerCamera"), 1 << LayerMask.NameToLayer("GeometryStickers"));
		colouringManager.particleCamera = AddCamera(Child(go, "ParticleCamera"), 1 << LayerMask.NameToLayer("FingerPaintingParticles"));
		colouringManager.backgroundCamera = AddCamera(Child(go, "BackgroundCamera"), 0);
		colouringManager.fingerPaintingMaterial = new Material(Shader.Find("FingerPainting"));
		colouringManager.backgroundQuadMaterial = new Material(Shader.Find("Unlit/Texture"));
		colouringManager.blitFromPictureToTextureMaterial = new Material(Shader.Find("Unlit/Texture"));
		fingerPainting.GetComponent<Renderer>().sharedMaterial = colouringManager.fingerPaintingMaterial;
		colouringManager.whiteTexture = Plain("White", Color.white);
		colouringManager.blackTexture = Plain("Black", Color.black);
		colouringManager.zeroTexture = Plain("Zero", new Color(0, 0, 0, 0));

		AddPicture(go, ColouringManager.ColourPaletteGroup.Blank, "01");
		go.AddComponent<GarbageCollector>();
	}

	static Texture2D Plain(string name, Color colour)
	{
		Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
		tex.name = name;
		tex.SetPixels(new Color[] { colour, colour, colour, colour, colour, colour, colour, colour, colour, colour, colour, colour, colour, colour, colour, colour });
		tex.Apply();
		return tex;
	}

	/// <summary>
	/// One ColouringInfoData child per page, as the scene holds them under the colouring manager.
	/// </summary>
	public ColouringManager.ColouringInfo AddPicture(GameObject manager, ColouringManager.ColourPaletteGroup group, string index)
	{
		GameObject holder = Child(manager, group + "_" + index);
		ColouringManager.ColouringInfo info = new ColouringManager.ColouringInfo();
		info.paletteGroup = group;
		info.packPictureIdx = index;
		info.name = group + " " + index;
		info.packId = SceneManager.SceneId.CreativityStudio;
		info.revealObjectPrefab = Child(prefabs, "RevealModel");
		holder.AddComponent<ColouringInfoData>().data = info;
		return info;
	}

	void BuildSplash()
	{
		splashPanel = Panel("SplashPanel", true);
		SplashScreenScript splash = splashPanel.gameObject.AddComponent<SplashScreenScript>();
		splash.mickeyMouseClubhouseClip = Clip("IntroDialog", 3f);
		NGUISwitchMenu switchMenu = splashPanel.gameObject.AddComponent<NGUISwitchMenu>();
		switchMenu.nextPanel = titlePanel;
		// The splash is destroyed once left, so it stays out of the menu history.
		switchMenu.addThisMenuToHistory = false;

		// A short sample that plays as the app starts and then removes itself.
		GameObject sample = Root("InitialSample");
		sample.AddComponent<AudioSource>().clip = Clip("InitialSample", 1f);
		sample.AddComponent<InitialSample>();
	}
}
