using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// Allows painting on a texture with your finger using EasyTouch - add to a flat plane in your scene
/// </summary>
public partial class FingerPainting : MonoBehaviour
{
    // Unity's plane mesh has a width and height of 10. Console tells us so.
    private const float UnityPlaneMeshSize = 10f; 

    public Texture2D regionMapSourceTex;

	/// <summary>
	/// Camera that tells us where to paint in UV coordinates
	/// </summary>
	public Camera strokeCamera;
    public Camera strokeCameraDoNotClear;

    private MeshRenderer strokeBackground;

    // for two-touch mode, I keep track of the brush stroke for our if one touch moves to 2 touch then a 1 touch stroke starts right away
    private BrushStroke currentStroke;

    // The painting quad that has the line art background, etc
    public Transform backgroundQuad;
    public Transform backgroundMaskQuad;
    public Transform lineOverlayQuad;
	public Transform topOfToolBarTransform;

	/// <summary>
	/// The stored painting aspect ratio.
	/// </summary>
	public float paintingAspectRatio;
    public ButtonSetBrushSize glueTrailBrush;
    public BoxCollider toolBarCollider;
    public ParticleSystem extraGlueParticles;
    /// <summary>
    /// This is so I can determine where the finger paint plane is on the screen. An empty GameObject parented to fingerpainting that has the same scale as the texture that is painted like 512x512
    /// </summary>
    public Transform paintingUVSpaceTransform;    

	public Vector2 uvSpaceTwoFingerDragStart;
    public Vector2 zoomOffsetAtDragStart;
    private Vector3 localpositionAtDragStart;

    public UIToggle paintBrushToggle; // used to de-select the mouse pointer brush upon entering nonuistudio
	public bool usesColour = true;

    public Brush activeBrush;
    private Vector2 prevUVCoord;
    public Brush currentActiveBrush;
	public static FingerPainting instance;
    public Camera uiCamera; // This will look at the fingerpainting plane

    public ParticleSystem particleTrail;

    public ColouringManager.PictureId pictureId;
    private Transform zoomScaleTransform;
    private Transform zoomOffsetTransform;
    /// <summary>
    /// This will hold the 3D uv mapped model and its camera so the fingerpainting texture can update in realtime
    /// </summary>
    public GameObject spawned3DModel;
    private Transform fingerPaintingModels;
    [HideInInspector]
    public Camera spawnedCamera;

    /// <summary>
    /// The effect spawned when coloring sufficiently to fully reveal the uncolored picture
    /// </summary>
    public GameObject highResrevealEffect;
    public Vector2 highResRevealEffectScreenPos;
    /// <summary>
    /// The effect spawned when just touching or tapping on the screen, reveals something interesting but just for a moment. 
    /// Assigned and only shown if colouringInfo specifies a low res reveal effect.
    /// </summary>
    public GameObject lowResRevealEffect;
    public Vector2 lowResRevealEffectScreenPos;
    public GameObject rightSideControls;

    bool changeCamera = false;
    public UITexture[] webcams;
    public ButtonSetBrushSize defaultBrushButton;
    public ButtonSetBrushSize magicPaintingButton;
    public ButtonSetBrushSize cameraButton;

    public RenderTexture backgroundRenderTexture;
    public Camera backgroundRenderCam;
    private int currentCameraInt = 0;
    private string[] webCamNames = new string[2];
    private WebCamTexture[] webCams = new WebCamTexture[2];
    private Vector2 lastFingerDownLocation;

    public ScreenRaycaster geometryStickerRaycaster;
    public Shader noCullShader;

    private bool isNewPainting;
    private ColouringManager.PictureId newlyPaintedObject;
    public AudioClip[] brushClips;
    private float sfxTimer = 0f;

    public float magicPerTap = 0.1f;
    public float magicPerSecondDrawing = 0.14f;
    private bool isPolaroidCheck;

    public float roomRevealTranslate = -5f;
    public float roomRevealScale = 1.1f;

    public float spawnEffectDistanceFromCamera = 1f;
    private float videoDepth = 0.5f;

    private Transform pivotTransform;
    private bool isInitialUpdate;
    private bool isSingleTap;
    
    public string symmetryTutorialMovie;
    public string mickeyCarvingTutorialMovie;
    public string minnieCarvingTutorialMovie;
    public string snowmanTutorialMovie;
    public static event NewPictureSelectedHandler NewPicture;
    public bool paintingActive = false;
    private Texture2D lineTexture;
    public CreateBackgroundSwatch backgrounds;
    public string savedFileName;
    public Texture2D backgroundVisibilityMask;
    public bool isNewPicture = false;
    public GameObject geometryStickerBackgroundPlanePrefab;
    public GameObject geoStickerBackground;
    public UIToggle magnifierCheckbox;
    public UIToggle patternCheckbox;
    public UIToggle symmetryCheckbox;
    public UIToggle trayUpAndDownCheckbox;
    public GameObject confirmClearPopup;
    public bool customBackground = false;
    public Brush nullTool;

    public float totalHeight;
    public float visibleHeight;
    public Color snowmanBackgroundColour;
    public Color snowflakeBackgroundColour;

    [SerializeField]
    public Material brushMaterialTemplate;
    private Material brushMaterial;
    [SerializeField]
    private Material undoClearMaterial;

    public Shader brushShaderTintable;
    public Shader brushShaderNonTintable;
    public Shader brushShaderOverlay;
    public Shader brushShaderEraser;
    public int currentBrushIndex;

    public Color defaultStartColour;
    public Color defaultStartColourSecondary;
    public Color currentActiveColour = Color.white;
    public Color currentActiveSecondaryColour = Color.white;
    public float currentBrushSizeScale = 1.0f;
    public bool isCurrentColourPrimary = true;

    public static event NewColourHandler NewColour;
    public static event NewPictureSavedHandler NewPictureSaved;

    public int backgroundIndex = -1;
    // for touch control
    private int currentTrackedFingerIndex = -1;
    static Vector2 TapPositionOutsideRegion = new Vector2(10f, 10f);
    public bool globalLockToLines = true;

    private ClearState requireClear = ClearState.Clear;

    private bool renewActiveToggle = true;
    private float minZoomScale = 1f;
    private float maxZoomScale = 3f;

    // Reset zoom on switching activity states? Not sure what behavior we want for this. Maaaaaaybe resetting every exam room is fine.
    void ResetZoom() { 
        zoomScaleTransform.localScale = Vector3.one;
        zoomOffsetTransform.localPosition = Vector3.zero;
    }

    void ClampZoomOffset() { 
        // The top of the toolbar collider is the lowest the bottom of the painting may rise to.
        Vector3 canvasBoundsMinWorldSpace = toolBarCollider.bounds.max;
        float maximumVerticalLocalPosition = canvasBoundsMinWorldSpace.y;
        
        Vector3 viewportMinimumPosition = new Vector3(0,0,0);
        Vector3 viewportMaximumPosition = new Vector3(1,1,0);
        Vector3 minWorldPos = uiCamera.ViewportToWorldPoint(viewportMinimumPosition);
        Vector3 maxWorldPos = uiCamera.ViewportToWorldPoint(viewportMaximumPosition);
        Bounds paintingBoundsWorldSpace = GetComponentInChildren<BoxCollider>().bounds;

        Vector3 worldSpaceOffset = Vector3.zero;
        float minHorizWorldpos = minWorldPos.x;
        float maxHorizWorldPos = maxWorldPos.x;
        // If an edge has moved inside the visible area, the offset slides the painting back so the
        // screen stays covered. The y checks use world height 1 and the toolbar top.
        if (paintingBoundsWorldSpace.max.x < maxHorizWorldPos) { 
            worldSpaceOffset.x = maxHorizWorldPos - paintingBoundsWorldSpace.max.x;
        }

        if (paintingBoundsWorldSpace.min.x > minHorizWorldpos) {
            worldSpaceOffset.x = minHorizWorldpos - paintingBoundsWorldSpace.min.x;
        }

        if (paintingBoundsWorldSpace.max.y < 1f) {
            worldSpaceOffset.y = 1f - paintingBoundsWorldSpace.max.y;
        }
        if (paintingBoundsWorldSpace.min.y > maximumVerticalLocalPosition) {
            worldSpaceOffset.y = maximumVerticalLocalPosition - paintingBoundsWorldSpace.min.y;
        }

        // Moving the parent moves the pan transform, the same one the two-finger drag offsets.
        transform.parent.position += worldSpaceOffset;
    }

    public ColouringManager.PictureId GetPictureId() {
        return pictureId;
    }

    private float GetShorterAxisOfScreen() {
        return Mathf.Min(Screen.width, Screen.height);
    }

    /// <summary>
    /// Just gives the canvas width in screen space
    /// </summary>
    public float canvasWidth {
        get {
            float width = (float)Screen.width;

            UIRoot uiRoot = NGUITools.FindInParents< UIRoot >(transform);
            
            // scale of the fingerpainting surface
            return Mathf.Abs(transform.localScale.x * UnityPlaneMeshSize) * (width / (float)uiRoot.activeHeight);
        }
    }

    public float canvasHeight {
        get {

            float height = (float)Screen.width;

            UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(transform);

            // scale of the fingerpainting surface
            return Mathf.Abs(transform.localScale.z * UnityPlaneMeshSize) * (height / (float)uiRoot.activeHeight);
        }

    }

    public static Texture2D LoadStreamedTextureViaWWWOrFile(string pathToTexture) {

        bool isiPhone = (Application.platform == RuntimePlatform.IPhonePlayer);
		Texture2D texLoaded = new Texture2D(4,4, TextureFormat.RGB24, false);

		if (!isiPhone) {

			pathToTexture = ColouringManager.GetWWWPrefixForStreamingAssets() + pathToTexture;

			UnityEngine.Debug.Log("Loading pattern: " + pathToTexture);
			using (var webLoader = new WWW(pathToTexture)) {
				while (!webLoader.isDone) {
				}
				texLoaded = webLoader.textureNonReadable;
			}

		} else {
			UnityEngine.Debug.Log("Loading pattern: " + pathToTexture);
			byte[] pngData = File.ReadAllBytes(pathToTexture);
			texLoaded.LoadImage(pngData);
		}

        return texLoaded;
    }

    public float canvasWidthInWorld {
        get {
            return transform.localScale.x * UnityPlaneMeshSize;
        }
    }

    public float canvasHeightInWorld {
        get {
            return transform.localScale.z * UnityPlaneMeshSize;
        }
    }

    public Vector2 canvasSizeInWorld {
        get {
            return new Vector2(canvasWidthInWorld, canvasHeightInWorld);
        }
    }

    /// <summary>
    /// The camera briefly clears to transparent black and renders once, then goes back to clearing
    /// depth only. Its target then keeps painted pixels from frame to frame.
    /// </summary>
    void ForceClearCamera() {
        strokeCameraDoNotClear.clearFlags = CameraClearFlags.SolidColor;
        strokeCameraDoNotClear.backgroundColor = new Color32(0, 0, 0, 0);
        strokeCameraDoNotClear.Render();
        strokeCameraDoNotClear.clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// Raises the new picture selected event.
    /// </summary>
    protected virtual void OnNewPictureSelected() {
        if (NewPicture != null) {
            NewPicture();
        }
    }

    protected virtual void OnNewPictureSaved() {
        if (NewPictureSaved != null) {
            NewPictureSaved();
        }
    }

    public void SetCanvasBackgroundTexture(Texture tex) {
        GetComponent<Renderer>().material.SetTexture("_BackgroundTex", tex);

        // A texture named "BlankCanvas", or no texture, removes the visibility mask. Any other
        // background uses the mask loaded for this picture.
        if (tex && tex.name != "BlankCanvas") {
            GetComponent<Renderer>().material.SetTexture("_BackgroundVisibilityMaskTex", backgroundVisibilityMask);
        } else {
            GetComponent<Renderer>().material.SetTexture("_BackgroundVisibilityMaskTex", null);
        }
    }

    public void SaveImageOnDisableTrue()
    {
        ColouringManager.Instance.saveImageOnDisable = true;
    }
    public void SaveImageOnDisableFalse()
    {
        ColouringManager.Instance.saveImageOnDisable = false;
    }
    
    // Fresh new picture from palette
    public void OnSelectPicture(ColouringManager.PictureId pictureId, Texture2D savedStrokes = null, string saveName = null, Texture2D savedBackground = null) {

		// A null saveName means a fresh picture: it gets a new file name and is not saved until
		// modified. A non-null name reopens a saved picture and marks it for saving on disable.
		if (saveName == null) {
            ColouringManager.Instance.saveImageOnDisable = false;
            isNewPicture = true;
            ColouringManager.Instance.isModified = false;
            saveName = ColouringManager.GetNewPictureFileName(pictureId);
        } else {
            ColouringManager.Instance.saveImageOnDisable = true;
            isNewPicture = false;
            ColouringManager.Instance.isModified = true;
        }
		// I need to update the current screen tray, if any, and somehow shove off information to that screen on what background it should display
		ColouringManager.Instance.lastActiveGroup = ColouringManager.Instance.GetColouringInfo(pictureId).paletteGroup;
        
        savedFileName = saveName;
        strokeCamera = GameObject.Find("/UI Root (2D) Portrait/StrokeCamera").GetComponent<Camera>();
        strokeCameraDoNotClear = GameObject.Find("/UI Root (2D) Portrait/StrokeCameraDoNotClear").GetComponent<Camera>();
        LazyInitCameraTexture();

        enabled = true;
        this.pictureId = pictureId;
		ColouringManager colouring = ColouringManager.Instance;
		TypedSingleton<SceneManager>.Instance.isExamRoom = colouring.GetColouringInfo(pictureId).isExamRoom;

        string resourcePath = string.Empty;
        backgroundVisibilityMask = null;
        
        if (!string.IsNullOrEmpty(colouring.GetColouringInfo(pictureId).colouringLineImageResourceName)) {
            string overlayName = colouring.GetColouringInfo(pictureId).colouringLineImageAssetName;
            // The mask, line art and region map are found by swapping the "_lineartAA" suffix of
            // the line-art asset name for "_bkg" or "_RegionCalc".
            string maskName = overlayName.Replace("_lineartAA", "_bkg");
            UnityEngine.Debug.Log("Loading backgroun mask: " + maskName);
            
            backgroundVisibilityMask = colouring.loadedBundle.LoadAsset(maskName) as Texture2D; 
        }


        lineTexture = null;
        if (!string.IsNullOrEmpty(colouring.GetColouringInfo(pictureId).colouringLineImageResourceName)) {
            string overlayName = colouring.GetColouringInfo(pictureId).colouringLineImageAssetName;
            string trueAssetPath = overlayName;
            UnityEngine.Debug.Log("Loading line art: " + trueAssetPath);
            
			Texture2D asset = colouring.loadedBundle.LoadAsset(trueAssetPath) as Texture2D;
			UnityEngine.Debug.Log("Loaded texture " + asset.name);
            lineTexture = asset;
        } else {
            lineTexture = colouring.GetColouringLineTexture(pictureId);
        }

		regionMapSourceTex = null;
        if (!string.IsNullOrEmpty(colouring.GetColouringInfo(pictureId).colouringLineImageResourceName)) {
        
            //hack just to load the region alpha map from bundle
            string overlayName = colouring.GetColouringInfo(pictureId).colouringLineImageAssetName;                   
            string trueAssetPath = overlayName.Replace("_lineartAA", "_RegionCalc");
            UnityEngine.Debug.Log("Loading region map: " + trueAssetPath);
            regionMapSourceTex = colouring.loadedBundle.LoadAsset(trueAssetPath) as Texture2D;
		}

        if (savedBackground == null) {
            Texture2D background = null;

            // Now we search for a stored background index if we didn't load one in
            string fileName = Path.GetFileName(savedFileName) + "_backgroundIndex";
            UnityEngine.Debug.Log("Checking for background index at: " + fileName);
            backgroundIndex = PlayerPrefs.GetInt(fileName, -1);

            UnityEngine.Debug.Log("Background index is " + backgroundIndex);

            if (backgroundIndex > -1) {
                // Get silly and search to see if a palette group matches the one our current picture is trying to load
                // If so, we load their backgrounds
                foreach (CreateBackgroundSwatch.CategoryBackgrounds categoriedBackgrounds in backgrounds.categories) {
                    if (ColouringManager.Instance.GetColouringInfo(pictureId).paletteGroup == categoriedBackgrounds.category) {
                        // backgroundIndex has our background for this category. Now Load it up.

                        string backgroundPath = Application.streamingAssetsPath + "/Backgrounds/" + categoriedBackgrounds.backgroundTextures[backgroundIndex] + ".jpg";
                        UnityEngine.Debug.Log("Loading background: " + backgroundPath);
                        byte[] data = System.IO.File.ReadAllBytes(backgroundPath);
                        background = new Texture2D(4, 4, TextureFormat.RGB24, false);
                        // Load PNG data into texture - resizes it as needed too.
                        background.LoadImage(data);
                    }
                }
            }

            // If we couldn't find a background that has been set for the current palette group, the background stays empty until other scripts load in a new texture. 
            backgroundQuad.GetComponent<Renderer>().material.mainTexture = background;
            SetCanvasBackgroundTexture(background);
        } else {
            customBackground = true;
            SetCanvasBackgroundTexture(savedBackground);
        }

        string assetPath = colouring.GetColouringInfo(pictureId).baseSkinPaintingTexResourceName;
		Texture2D baseSkinPaintingTex = null;
		if (!string.IsNullOrEmpty(assetPath)) {
            baseSkinPaintingTex = Resources.Load(resourcePath + assetPath) as Texture2D;
        } else {
            baseSkinPaintingTex = colouring.GetColouringInfo(pictureId).baseSkinPaintingTex;
        }        
        CreateBrushMaterials();

        Texture2D oldPicture = null;

        // No matter what, if we have a savedStrokes texture loaded here, we want to update the old "picture" so that it's the current base all our other strokes are rendering on top of
        // Sorry this is super complicated but, this bit of the code is super delicate!
        if (savedStrokes != null) {
            UnityEngine.Debug.Log("loading saved image as the previous picture texture");
            oldPicture = savedStrokes;
        }

        // regardless, we now blit the texturetoload to the backcameratarget texture
        RenderTexture targetTexture = strokeCameraDoNotClear.targetTexture;
        
        // oldPicture holds the background and whatnot
        if (oldPicture != null && targetTexture != null) {
        
            UnityEngine.Debug.Log("Loading previous picture");

            // The saved strokes become the starting content of the target that does not clear. New
            // strokes then accumulate on top of them.
            Graphics.Blit(oldPicture, targetTexture, ColouringManager.Instance.blitFromPictureToTextureMaterial);
            strokeCameraDoNotClear.clearFlags = CameraClearFlags.Depth;
 
        } else {
            UnityEngine.Debug.Log("No previous camera, force clearing picture");
			ForceClearCamera();
        }

        Texture textureToAssign = TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio ? strokeCamera.targetTexture : ColouringManager.Instance.zeroTexture;

        GetComponent<Renderer>().material.SetTexture("_LineArtTex", lineTexture);
        lineOverlayQuad.GetComponent<Renderer>().material.mainTexture = lineTexture;
        lineOverlayQuad.GetComponent<Renderer>().material.SetTexture("_MaskTex", null);

        Spawn3DModel();
        // Now draw the geometry stickers
        GeometryStickerManagerCS.Instance.DeserializeStickers(savedFileName);
				
        OnNewPictureSelected();
    }

    /// <summary>
    /// Get the bounding rect of the finger painting plane in viewport space (0-1 on X and Y axes (width and height of the user's screen))
    /// </summary>
    /// <returns>The finger painting plane viewport rect.</returns>
	Rect GetFingerPaintingPlaneViewportRect() {
        Bounds thisBounds = GetComponent<Renderer>().bounds;
        Vector3[] corners = new Vector3[8];
        corners[0] = new Vector3(thisBounds.min.x, thisBounds.min.y, thisBounds.min.z);
        corners[1] = new Vector3(thisBounds.max.x, thisBounds.min.y, thisBounds.min.z);
        corners[2] = new Vector3(thisBounds.max.x, thisBounds.max.y, thisBounds.min.z);
        corners[3] = new Vector3(thisBounds.min.x, thisBounds.max.y, thisBounds.min.z);
        corners[4] = new Vector3(thisBounds.min.x, thisBounds.min.y, thisBounds.max.z);
        corners[5] = new Vector3(thisBounds.max.x, thisBounds.min.y, thisBounds.max.z);
        corners[6] = new Vector3(thisBounds.max.x, thisBounds.max.y, thisBounds.max.z);
        corners[7] = new Vector3(thisBounds.min.x, thisBounds.max.y, thisBounds.max.z);

        Bounds bounds; 
        bounds = new Bounds();

        Vector3[] viewCorners = new Vector3[8];

        UICamera mainCamera = NGUITools.FindInParents<UICamera>(gameObject);

        // Bounds start as a zero-size box at the first corner, so the origin is not wrongly
        // included.
        for (int i = 0; i < 8; i++) {
            viewCorners[i] = mainCamera.GetComponent<Camera>().WorldToViewportPoint(corners[i]);

            if (i == 0) {
                bounds = new Bounds(viewCorners[0], Vector3.zero);
            }
            bounds.Encapsulate(viewCorners[i]);
        }

        // Create a new Rect from the calculated bounds
		return new Rect { xMin = bounds.min.x, yMin = bounds.min.y, xMax = bounds.max.x, yMax = bounds.max.y };
	}

    /// <summary>
    /// Finds and returns a transform with a name that exactly matches 'name' recursively going down the entire hierarchy
    /// </summary>
    /// <returns>The hierarchy for bone transform.</returns>
    /// <param name="current">Current.</param>
    public static Transform SearchHierarchyForBone(Transform current, string name) {
        if (current.name == name) {
            return current;
        }
        // This is a depth-first search, and the first match in child order wins.
        foreach (Transform child in current.transform) {

            var found = SearchHierarchyForBone(child, name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds and returns a transform with a name that starts with 'name' recursively going down the entire hierarchy
    /// </summary>
    /// <returns>The hierarchy for bone transform.</returns>
    /// <param name="current">Current.</param>
    public static Transform SearchHierarchyForBoneNameStartingWith(Transform current, string name) {
        Transform[] allChildTransforms = current.GetComponentsInChildren<Transform>();
        foreach (Transform someTransform in allChildTransforms) {
            // The prefix is also accepted after "ER_" or "WR_".
            if (someTransform.name.StartsWith(name) || 
                someTransform.name.StartsWith("ER_" + name) ||
                someTransform.name.StartsWith("WR_" + name) ) {
                return someTransform;
            }
        }
        if (current.name.StartsWith(name)) {
            return current;
        }
        return null;
    }
    /// <summary>
    /// Computes near and far depth bounds for our 3d model, so there is no excess zbuffer space for Z fighting to occur.
    /// Can't do this by just rendering the model because a shader might perform outlining, etc.
    /// </summary>
    void ComputeSpawnedCameraDepthBounds() {

        Bounds thisBounds = spawned3DModel.GetComponentInChildren<Renderer>().bounds;

        Vector3[] corners = new Vector3[8];
        corners[0] = new Vector3(thisBounds.min.x, thisBounds.min.y, thisBounds.min.z);
        corners[1] = new Vector3(thisBounds.max.x, thisBounds.min.y, thisBounds.min.z);
        corners[2] = new Vector3(thisBounds.max.x, thisBounds.max.y, thisBounds.min.z);
        corners[3] = new Vector3(thisBounds.min.x, thisBounds.max.y, thisBounds.min.z);
        corners[4] = new Vector3(thisBounds.min.x, thisBounds.min.y, thisBounds.max.z);
        corners[5] = new Vector3(thisBounds.max.x, thisBounds.min.y, thisBounds.max.z);
        corners[6] = new Vector3(thisBounds.max.x, thisBounds.max.y, thisBounds.max.z);
        corners[7] = new Vector3(thisBounds.min.x, thisBounds.max.y, thisBounds.max.z);

        Bounds bounds; 
        bounds = new Bounds();

        Vector3[] viewCorners = new Vector3[8];

        for (int i = 0; i < 8; i++) {
            viewCorners[i] = spawnedCamera.GetComponent<Camera>().WorldToViewportPoint(corners[i]);

            if (i == 0) {
                bounds = new Bounds(viewCorners[0], Vector3.zero);
            }
            bounds.Encapsulate(viewCorners[i]);
        }

        // Near is half the closest corner depth and far is twice the farthest, then clamped to
        // 0.1..1000, which leaves margin around the model.
        float far = bounds.max.z* 2f;
        float near = bounds.min.z / 2f;

        spawnedCamera.GetComponent<Camera>().near = Mathf.Max(near, 0.1f);
        spawnedCamera.GetComponent<Camera>().far = Mathf.Min(far, 1000f);
        
    }

    public static void SetLayerRecursively(GameObject go, int layerNumber)
    {
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    /// <summary>
    /// Load a 3d model and all that, and auto-align the camera
    /// </summary>
    void Spawn3DModel() {
        fingerPaintingModels = new GameObject("FingerPainitingModels").transform;
        ColouringManager.ColouringInfo pictureInfo = ColouringManager.Instance.GetColouringInfo(pictureId);
        if (!pictureInfo.revealEffectEnabled) {  
            return;
        }
        GameObject firstModel = pictureInfo.revealObjectPrefab;

        spawned3DModel = GameObject.Instantiate(firstModel);

        SetLayerRecursively(spawned3DModel, LayerMask.NameToLayer("RevealEffect"));

        spawned3DModel.transform.parent = fingerPaintingModels;

        if (spawned3DModel.name.Contains("Cat01HighPolySideProject2UVs")) {
            // override the animation so it is at the 'standing' position
            Animation animation = spawned3DModel.GetComponentInChildren<Animation>();
            if (animation != null) {
                animation.Play("Frame801");
                animation["Frame801"].time = 5f;

            }
        }

        // I'm setting all the camera transform nulls as hidden so they don't hurt the eyes of child users
        TransformExtensions.HideChildCameraTransformNulls(spawned3DModel.transform);

        Transform uvCameraTransform = SearchHierarchyForBone(spawned3DModel.transform, "uvCamera");
        if (uvCameraTransform == null) {
            // This searches for the name starting with 'Cam'. We renamed it to 'Paint_Cam' so it will be found!
            uvCameraTransform = SearchHierarchyForBoneNameStartingWith(spawned3DModel.transform, "Paint_Cam_");
        }

        UnityEngine.Debug.Log("Found paint camera on node: " + uvCameraTransform.name);
        // spawn the UV app camera ourselves so we can configure near/far clipping planes independent of source data
        GameObject newChildRenderCamera = new GameObject("Unity UV Camera");
		newChildRenderCamera.AddComponent<Camera>();
		spawnedCamera = newChildRenderCamera.GetComponent<Camera>();

        spawnedCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth; // make the camera clear only depth
        spawnedCamera.GetComponent<Camera>().orthographic = true;

        spawnedCamera.GetComponent<Camera>().depth = 7;
        // An orthographic size is half the view height, so half the given width is used.
        spawnedCamera.GetComponent<Camera>().orthographicSize = pictureInfo.revealMayaOrthoCameraWidth / 2f;
        spawnedCamera.GetComponent<Camera>().rect = GetFingerPaintingPlaneViewportRect();

        spawnedCamera.GetComponent<Camera>().near = 0.01f;
        spawnedCamera.GetComponent<Camera>().far = 1000f;


        spawnedCamera.transform.parent = uvCameraTransform;
        // camera transform is set to look at the Z, gotta change rotation so it renders to the view
        spawnedCamera.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        spawnedCamera.transform.localPosition = Vector3.zero;
        // Make the fingerpainting camera only look at the RevealEffect layer
        spawnedCamera.GetComponent<Camera>().cullingMask = (1 << LayerMask.NameToLayer("RevealEffect")) | (1 << LayerMask.NameToLayer("GeometryStickers"));

        SceneManager.SceneId packId = ColouringManager.Instance.GetColouringInfo(pictureId).packId;
        
        if (packId == SceneManager.SceneId.VaticanIntro || packId == SceneManager.SceneId.MMCHKitchen || packId == SceneManager.SceneId.MMCHGarden) {
            spawnedCamera.orthographicSize *= 0.25f;
        }

        ComputeSpawnedCameraDepthBounds();

        bool usingVideoInput = ColouringManager.Instance.GetColouringInfo(pictureId).isCarveable;
        bool useNoFaceCullRender = false;
        // The camera is created under the uvCamera node only to copy its pose. Here it moves under
        // the models root so it is destroyed together with it.
        spawnedCamera.transform.parent = fingerPaintingModels.transform;
        if (!pictureInfo.isCarveable && useNoFaceCullRender) {
            spawnedCamera.GetComponent<Camera>().SetReplacementShader(noCullShader, string.Empty);
        }

        GameObject effectCam = new GameObject("RevealEffectCamera");
        effectCam.transform.parent = spawnedCamera.transform;
        // It is placed 2000 units along local x, away from the model.
        effectCam.transform.localPosition = new Vector3(2000, 0, 0);
        effectCam.transform.localRotation = Quaternion.identity;
        effectCam.transform.localScale = Vector3.one;
        effectCam.gameObject.AddComponent<Camera>();
        effectCam.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        effectCam.GetComponent<Camera>().depth = 8;
        effectCam.GetComponent<Camera>().rect = GetFingerPaintingPlaneViewportRect();
        effectCam.GetComponent<Camera>().near = 0.01f;
        effectCam.GetComponent<Camera>().far = 100f;
        // The effect camera sees every layer except NGUI.
        effectCam.GetComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("NGUI"));


        // EXCEPT for the new item creativity studio goodness thing that reveals the items as you get them
        if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio) {
            spawned3DModel.GetComponent<Renderer>().enabled = false;

            // BADDD!!!! runtime instantiation!!!!! if it causes issues, we'll have to probably add ourselves to the scene objects 
            GeoStickerBackground geoBackground = spawned3DModel.AddComponent<GeoStickerBackground>();
            geoBackground.stickerCamera = spawnedCamera;
            
            GeometryStickerManagerCS.Instance.stickerCamera = spawnedCamera;
            geoBackground.imageGeo = spawned3DModel;
            geoStickerBackground = spawned3DModel;
        } else {
            // Test hiding the model in favor of the stamps
            NGUITools.SetActive(spawned3DModel, false);
        }


    }



    void OnEnable() {

        GarbageCollector.timeToNextGarbage = 1;

        /// immediately update globalLockToLines with our preferences
        globalLockToLines = PlayerPrefs.GetFloat("lockToLines", 1f) == 1f;

        renewActiveToggle = true;

        ResetZoom();

        isInitialUpdate = true;
        isPolaroidCheck = false;
        EasyTouch.On_TouchStart += OnFingerDown;
        EasyTouch.On_TouchUp += OnFingerUp;
        EasyTouch.On_TouchDown += OnFingerMove;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_SimpleTap += On_SimpleTap;

        EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
        EasyTouch.On_TouchDown2Fingers += On_TouchDown2Fingers;

        ResetZoom(); // lets try this here
        GetComponent<Renderer>().material.SetFloat("_colouringStrength", 1.0f);
        GetComponent<Renderer>().material.color = Color.white;


        if (magnifierCheckbox) {        
            magnifierCheckbox.value = false;
        }
        if (patternCheckbox) {        
            patternCheckbox.value = false;
        }

        if (symmetryCheckbox) {
            symmetryCheckbox.value = false;
        }
        symmetryCheckbox.gameObject.SetActive(false);

        LazyInitCameraTexture();

        ColouringManager.ColourPalette palette = ColouringManager.Instance.palettes[(int)ColouringManager.Instance.GetColouringInfo(pictureId).paletteGroup];

        currentActiveColour = defaultStartColour;
        currentActiveSecondaryColour = defaultStartColourSecondary;
// this looks gross as hell and is guaranteed to break within like 30 seconds I am sure. (x_x)
        defaultBrushButton.GetComponent<UIToggle>().value = true;
        defaultBrushButton.GetComponent<ButtonSetBrushSize>().OnClick();

    }

    void EndCurrentStroke() {
        if (currentTrackedFingerIndex != -1) {
            OnFingerUpInternal(currentTrackedFingerIndex, FingerGestures.GetFinger(currentTrackedFingerIndex).Position);
        }
    }

    void On_PinchIn(Gesture gesture) {
        // Any stroke in progress is ended first, so a pinch does not leave a line drawn between
        // the two fingers.
        EndCurrentStroke();
        if (currentActiveBrush.isGeoSticker) {
            return;
        }
        //Zoom out 5 on iPhone5s
        //Zoom out 20 on iPhone5
        //Zoom out 25 on iPad3
        // 1.041666 for ipad at a deltapinch of 20
        // 0.781241 for iphone 4 at  deltapinch of 16
        // 1.3020616 for iphone 5 at deltaPinch of 20
        float rescaleMagicNumber = 0.016666668f;

        // Example: a deltaPinch of 20 gives 0.016666668 * 20 / 12.5 ≈ 0.0267 change in scale for
        // that event.
        float zoomAmount = rescaleMagicNumber * gesture.deltaPinch / 12.5f;  // /12.5 resizes for 2x+3x+4x+4.7" retinas
        Vector3 newScale = zoomScaleTransform.localScale - zoomAmount * Vector3.one;
        // Zoom stays between 1 and 3 on x and y. z is kept at 1 so the canvas plane is not scaled
        // in depth.
        newScale.x = Mathf.Clamp(newScale.x, minZoomScale, maxZoomScale);
        newScale.y = Mathf.Clamp(newScale.y, minZoomScale, maxZoomScale);
        newScale.z = 1f;
        zoomScaleTransform.localScale = newScale;

        ClampZoomOffset();
    }

	void On_PinchOut(Gesture gesture) {        
		if (currentActiveBrush.isGeoSticker) {
            return;
        }
        EndCurrentStroke();
        float rescaleMagicNumber = 0.016666668f;
        float zoomAmount = rescaleMagicNumber * gesture.deltaPinch / 12.5f;
        Vector3 newScale = zoomScaleTransform.localScale + zoomAmount * Vector3.one;
        newScale.x = Mathf.Clamp(newScale.x, minZoomScale, maxZoomScale);
        newScale.y = Mathf.Clamp(newScale.y, minZoomScale, maxZoomScale);
        newScale.z = 1f;
        zoomScaleTransform.localScale = newScale;
        ClampZoomOffset();
	}

	void On_TouchStart2Fingers(Gesture gesture) {
        if (currentActiveBrush.isGeoSticker) {
            return;
        }
        EndCurrentStroke();
        // The offset is saved at touch start so each drag event positions the canvas relative to
        // it instead of adding up deltas.
        localpositionAtDragStart = zoomOffsetTransform.localPosition;
	}

	void On_TouchDown2Fingers(Gesture gesture) {
        if (currentActiveBrush.isGeoSticker) {
            return;
        }
        EndCurrentStroke();
        // The pan follows the screen-space distance from where the two-finger touch began, added
        // to the offset saved at touch start.
        zoomOffsetTransform.localPosition = localpositionAtDragStart + (Vector3)(gesture.position - gesture.startPosition);

        ClampZoomOffset();
    }

    void LazyInitCameraTexture() {
    }
    
    void DestroyAllDrawingStrokes () {

		foreach (Transform child in strokeCamera.transform) {
            if (child.name != "StrokeBackground") {
                Destroy(child.gameObject); 

            }
        }
		foreach (Transform child in strokeCameraDoNotClear.transform) {
			if (child.name != "StrokeBackground") {
				Destroy(child.gameObject); 
			}
		}
	}
    void OnDisable() {
        SecondaryPanelManager.Instance.SetSecondarySelection(SecondaryPanelManager.SecondarySelection.none);

        DestroyAllDrawingStrokes();

        // Every webcam is stopped and destroyed, so the camera is not left running after the
        // canvas is disabled.
        for (int i = 0; i < webCams.Count(); i++) {
            if (webCams[i]) {
                webCams[i].Stop();
                Destroy(webCams[i]);
                webCams[i] = null;
            }
        }

        EasyTouch.On_TouchStart -= OnFingerDown;
        EasyTouch.On_TouchUp -= OnFingerUp;
        EasyTouch.On_TouchDown -= OnFingerMove;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_SimpleTap -= On_SimpleTap;

        EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
        EasyTouch.On_TouchDown2Fingers -= On_TouchDown2Fingers;

        // Saving runs after the touch handlers are removed, so no stroke can start during the
        // save.
        OnDrawingComplete();

        Go.killAllTweensWithTarget(pivotTransform);
        if (fingerPaintingModels) {
            Destroy(fingerPaintingModels.gameObject, 0);
            fingerPaintingModels = null;
        }
        if (spawned3DModel) {
            Destroy(spawned3DModel);
            spawned3DModel = null;
        }

        customBackground = false;
    }

	public Vector3 uvSpaceToWorldSpace(Vector2 uvCoord) {
		Vector3 outputWorldPos = paintingUVSpaceTransform.TransformPoint((Vector3)uvCoord);
		return outputWorldPos;
	}

			

	//converts a screenspace coordiante to our uv-coordinate system borrowed from canvassize
		
	bool GetUVCoordFromScreenPos(Vector2 screenPos, out Vector2 uvCoord, Brush currentBrush) {
		bool didHit =  ScreenToUVSpace(screenPos, out uvCoord);

		return didHit;
	}

	public void ModifyCurrentBrushSizeScale() {
		float newBrushSizeScale = UIProgressBar.current.value;
		// The slider value is limited to 0.2..1 so the brush never disappears or grows past its
		// base size.
		this.currentBrushSizeScale = Mathf.Clamp(newBrushSizeScale, 0.2f, 1.0f);
	}

	public void SetNewBrush(Brush brush) {
        // When a pattern brush is chosen, other buttons' pattern textures are released, so only
        // one pattern stays loaded.
        if (brush.patternName != string.Empty) {
            foreach (ButtonSetBrushSize brushButton in NGUITools.FindActive<ButtonSetBrushSize>()) {
                if (brush != brushButton.Brush && brushButton.Brush.patternName != string.Empty) {
                    brushButton.Brush.patternTexture = null;
                }
            }
            GarbageCollector.timeToNextGarbage = 1;

            string pathToPatternFile = Application.streamingAssetsPath + "/CS_Patterns/" + brush.patternName + ".jpg";

            UnityEngine.Debug.Log("Loading pattern: " + pathToPatternFile);
            brush.patternTexture = LoadStreamedTextureViaWWWOrFile(pathToPatternFile);
		}

		currentActiveBrush = brush;

        currentActiveBrush.brushColour = currentActiveColour;
        currentActiveBrush.secondaryBrushColour = currentActiveSecondaryColour;
    }

    public void SetNewColour(Color colour, bool isPrimary = true) {
        if (isPrimary) {
            currentActiveColour = colour;
            currentActiveBrush.brushColour = colour;
            OnNewColour();
        } else {
            currentActiveSecondaryColour = colour;
            currentActiveBrush.secondaryBrushColour = colour;
        }
    }

    protected virtual void OnNewColour() {
        if (NewColour != null) {
            NewColour();
        }
    }
    
    #region FingerPainting class
    public enum DynamicBrushType
    {
		None,
		WaterColour,
		Gradient,
        ParticlePaint,
        GluePaint,
        Pen,
    }

	[System.Serializable]
	public class Brush {
		public float brushSize = 0.01f;
		public float brushSpacing = 0.01f;
		public int splatterRate = 6;
        public Color secondaryBrushColour;
        public bool brushColourIsFixed = false;
        public bool isFixedColour = false;
		public bool overlayBlend = false;

		[SerializeField]
		private Color _brushColour = Color.red;

		public Color brushColour {
			get {
				return _brushColour;
			}
			// Only the RGB channels change and alpha is kept. A brush with a fixed colour ignores
			// the assignment entirely.
			set {
				if (!brushColourIsFixed) {
					_brushColour.r = value.r;
					_brushColour.g = value.g;
					_brushColour.b = value.b;
				}
			}
		}
        public float randomRange = 0f;
        public Texture[] brushTextures;
        public string patternName = string.Empty;
        public Texture patternTexture = null;
        public bool isCamera = false;
        public bool isGeoSticker = false;
        public DynamicBrushType dynamicBrushType = DynamicBrushType.None;
        public bool isKaleidoscope = false;
		public bool isMultiColour = false;
		public bool isEraser = false;
		public GameObject particlePrefab = null;
        public bool isParticleStroke = false;
        public bool isParticleDraggable = false;
        public AudioClip particleSFX = null;
        public float jitterMaxAngleDegrees = 0;
		public bool lockToLines = false;
		public ParticlePlayground.PlaygroundParticlesC sprinkleParticlesPrefab = null;
		public int sprinkleParticleSpawnRate = 0;
		public bool isRainbowGlitter;

		/// <summary>
		/// MemberwiseClone copies references, so the copy shares its texture array and prefabs with
		/// the original.
		/// </summary>
		public Brush ShallowCopy() {
			return (FingerPainting.Brush)this.MemberwiseClone();
		}
	}

	public class Stroke {
		public Brush brush;
		public float brushSize;
		public List<Vector2> points;
	}
	
	private enum ClearState {
		DoNotClear = 0,
		Clear = 1,
		ClearToUndo = 2,
	}

    public delegate void NewColourHandler();
    public delegate void NewPictureSavedHandler();
    public delegate void NewPictureSelectedHandler();

	#endregion
    // camera and webttexture stuff
    WebCamTexture webcamTexture {
        get {
            return webCams[currentCameraInt];
        }
    }

    void Awake() {
        // This expects the parent to be the pan transform and the grandparent to be the zoom
        // transform, so the object needs at least two ancestors.
        this.zoomScaleTransform = this.transform.parent.parent;
        this.zoomOffsetTransform = this.transform.parent;

        if (instance != null && instance != this) {
            Debug.LogError("Warning: Two fingerpainting instances. World likely won't work.");
        }
        // The last instance to wake becomes the static instance. Others only log an error.
        instance = this;

    }

    /// <summary>
    /// Activates the camera and sets loading textures for the camera
    /// </summary>
    void StartCamera() {
        if (!webcamTexture) {
            // Each slot's WebCamTexture is created once, at a requested 640x480, and reused after
            // that. The device may report a different size.
            webCams[currentCameraInt] = new WebCamTexture(webCamNames[currentCameraInt],  640, 480);
        }

        // Camera slots are 0 and 1, so XOR with 1 always picks the other slot: 0 becomes 1 and 1
        // becomes 0.
        int otherCameraInt = currentCameraInt ^ 1;
        WebCamTexture otherwebCam = webCams[otherCameraInt];
        if (otherwebCam && otherwebCam.isPlaying) {
            otherwebCam.Stop();
        } 

        if (!webcamTexture.isPlaying) {
             Debug.Log("Calling play on webcamTexture");
            webcamTexture.Play();
        }

        Vector4 cropOffsetSettings = new Vector4(1,1,0,0);
        
        int largerImageWidth = webcamTexture.width;
        int largerImageHeight = webcamTexture.height;

        float ratioOfWebcamResultWidthToHeight = 1f;
        float aspectRatioOfPainting = transform.localScale.y / transform.localScale.x;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            ratioOfWebcamResultWidthToHeight = -1f;
            // On mobile the -1 factor flips both axes of the quad. The rotation matches the
            // device's video rotation angle.
            backgroundQuad.transform.localScale = new Vector3(1f * ratioOfWebcamResultWidthToHeight, largerImageWidth / (float)largerImageHeight * ratioOfWebcamResultWidthToHeight, 1f);
            backgroundQuad.transform.localRotation = Quaternion.Euler(0f, 0f, webcamTexture.videoRotationAngle);
        } else {
            backgroundQuad.transform.localScale = new Vector3(largerImageWidth / (float)largerImageHeight * ratioOfWebcamResultWidthToHeight * aspectRatioOfPainting, 1f * ratioOfWebcamResultWidthToHeight, 1f);
        }
        
        backgroundQuad.GetComponent<Renderer>().material.mainTexture = webcamTexture;
        
		backgroundRenderCam.targetTexture = backgroundRenderTexture;
		SetCanvasBackgroundTexture(ColouringManager.Instance.zeroTexture);

    }

    public void ReverseCamera() {
        // Only flips the slot index. The switch takes effect on the next StartCamera call, which
        // starts this slot and stops the other.
        currentCameraInt ^= 1;
    }

    /// <summary>
    /// Stops the camera and just shows the last background image
    /// </summary>
    void StopCamera() {
        if (webcamTexture && webcamTexture.isPlaying) {
            Debug.Log("Calling pause on webcamTexture");
            webcamTexture.Pause();

            // ideally,  would hold on to the nicer width and height values for the cropped output of the camera. But those don't exist on IPhone!! It will only report the bad values
            // So for now, we just keep the same ratios flipping x if on iphone and returning the scale to 1,1,1 if not.
            int largerImageWidth = webcamTexture.width;
            int largerImageHeight = webcamTexture.height;
            
            float ratioOfWebcamResultWidthToHeight = 1f;
            float aspectRatioOfPainting = transform.localScale.y / transform.localScale.x;
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                ratioOfWebcamResultWidthToHeight = -1f; // IPhone webcam gives us a reversed frame of mind!
            }
            backgroundQuad.transform.localScale = new Vector3(largerImageWidth / (float)largerImageHeight * ratioOfWebcamResultWidthToHeight * aspectRatioOfPainting, 1f * ratioOfWebcamResultWidthToHeight, 1f);
            // if we removed the webcam texture from the webcam quad, it would squish since it is not being rerendered. Now we have a reset image
            backgroundQuad.transform.localRotation = Quaternion.identity;
        }
    }
    public void TakeCameraPicture() {

        Debug.Log("Taking picture");

		Stroke thisStroke = new Stroke();
		Brush brushThatYouWantToBlitTo = new Brush();
		brushThatYouWantToBlitTo.brushSize = 0.5f;
        brushThatYouWantToBlitTo.isFixedColour = true;
        brushThatYouWantToBlitTo.brushColour = new Color(1f, 1f, 1f, 1f);

        // always want to take the webcamtexture here. Not the cropped thing that we are kind of using as a composite
        brushThatYouWantToBlitTo.brushTextures = new[] { webcamTexture };
		thisStroke.brush = brushThatYouWantToBlitTo;

		thisStroke.points = new List<Vector2>();
        thisStroke.points.Add(new Vector2(0.5f, 0.5f));

        SetCanvasBackgroundTexture(backgroundRenderTexture);
        customBackground = true;
        backgroundRenderCam.targetTexture = null;
		StopCamera();

        SecondaryPanelManager.Instance.SetSecondarySelection(SecondaryPanelManager.SecondarySelection.background);
        
    }

    public void ProcessNewBackground(Texture2D newBackground) {

        backgroundQuad.GetComponent<Renderer>().material.mainTexture = newBackground;
        if (newBackground != null) {
            float ratioOfWebcamResultWidthToHeight = (float)newBackground.width / newBackground.height;
            float aspectRatioOfPainting = transform.localScale.y / transform.localScale.x;

            backgroundQuad.transform.localScale = new Vector3(ratioOfWebcamResultWidthToHeight * aspectRatioOfPainting, 1f, 1f);
        }
        customBackground = true;
        SetCanvasBackgroundTexture(backgroundRenderTexture);
    }

    void CreateBrushMaterials() {
        if (brushMaterial == null) {
            brushMaterial = new Material(brushMaterialTemplate);
        }
    }
    void Start() {

        gameObject.layer = LayerMask.NameToLayer("FingerPaintingLayer");
        CreateBrushMaterials();
    

        // In this script we assign the number of webcams we get
        WebCamDevice[] devices = WebCamTexture.devices;
        foreach(var device in devices) {

        }
        // First one we want an info on is the front facing camera
        // implicitly, the last one should be the rear facing camera
        foreach (WebCamDevice device in devices) {
            // Front cameras go to slot 0 and any other camera to slot 1. When several match, the
            // last one listed wins.
            if (device.isFrontFacing) {
                webCamNames[0] = device.name;
            } else {
                webCamNames[1] = device.name;
            }
        }
        Debug.Log("webCam names assigned: " + webCamNames[0] + "," + webCamNames[1]);
    }
    
	public void Undo ()
	{
        RenderTexture undoSourceTexture = ColouringManager.Instance.undoRenderTexture;
		// A temporary texture is needed because a blit cannot use the same texture as both source
		// and destination.
		RenderTexture temp = RenderTexture.GetTemporary(undoSourceTexture.width, undoSourceTexture.height, 0, RenderTextureFormat.ARGB32);
		
		// Current and undo images are swapped, not copied one way, so a second Undo brings back
		// what the first removed.
		Graphics.Blit(strokeCameraDoNotClear.targetTexture, temp);
		Graphics.Blit(ColouringManager.Instance.undoRenderTexture, strokeCameraDoNotClear.targetTexture);
		
        Graphics.Blit(temp, ColouringManager.Instance.undoRenderTexture);
		RenderTexture.ReleaseTemporary(temp);
    }

    void On_SimpleTap(Gesture g) {
		Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
            // Taps that hit another collider, such as UI, are ignored. Taps that hit nothing still
            // go through.
            if (hit.collider != GetComponent<Collider>()) {
                Debug.Log("This click was not on the fingerpainting canvas. It his: " + hit.collider);
                return;
            }
        }
		
		isSingleTap = true;
		// A tap is handled as a finger-down followed at once by a finger-up, with isSingleTap set
		// so both add the touched point.
		OnFingerDown(g);
        OnFingerUp(g);
		
		isSingleTap = false;
    }

	void AddMirroredPoints(Stroke thisStroke, Vector2 uvCoord) {
		if (!symmetryCheckbox || !symmetryCheckbox.value) {
			return;
		}

		// Symmetry only adds points to the stroke passed in. It does nothing unless the symmetry
		// checkbox exists and is ticked.
		int numberOfStrokesInCircle = 10;
		Debug.Log("Adding points around: " + uvCoord);
		Matrix4x4 moveFromCenterToZero;
		moveFromCenterToZero = Matrix4x4.identity;
		moveFromCenterToZero.SetTRS(Vector3.zero, Quaternion.identity, Vector3.one);

        Matrix4x4 moveFromZeroBackToCenter;
		moveFromZeroBackToCenter = Matrix4x4.identity;
		moveFromZeroBackToCenter.SetTRS(Vector3.zero, Quaternion.identity, Vector3.one);

		// for loop from 1 because current touch position is a point.
        for (int i = 1; i < numberOfStrokesInCircle; i++) {
			Vector3 startPos = (Vector3)uvCoord;
			// With 10 steps, i runs from 1 to 9, giving angles of 36, 72 … 324. The touched point
			// itself fills the 0 position, so ten points sit evenly around the circle.
			float normalizedAngle = (float)i / (float)numberOfStrokesInCircle;
			float angleDegrees = normalizedAngle * 360f;

			// Needs to move to center, rotate there, and then move back.

			Quaternion newRot = Quaternion.Euler(0f, 0f, angleDegrees);
			Matrix4x4 localRotationMat = Matrix4x4.identity;
			localRotationMat.SetTRS(Vector3.zero, newRot, Vector3.one);

			// Matrices apply right to left: move the centre to the origin, rotate, then move back. The
			// stroke space has the picture's centre at (0, 0), so (0.25, 0) rotated by 36 degrees lands
			// near (0.20, 0.15).
			Matrix4x4 finalMatrix = moveFromZeroBackToCenter * localRotationMat * moveFromCenterToZero;

			Vector3 posFromMatrix = finalMatrix.MultiplyPoint3x4(startPos);

			Vector2 newPosV2 = (Vector2)posFromMatrix;

			thisStroke.points.Add(newPosV2);
        }
	}
    void OnFingerDown (Gesture g) {
        // wanna abort if we are doing pinch n zoom n stuff?
        if (g.touchCount > 1) {
            return;
        }
        
        Vector2 position = g.position; 
		Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
            if (hit.collider != GetComponent<Collider>()) {
                Debug.Log("This click was not on the fingerpainting canvas. It his: " + hit.collider);
                return;
            }
        }
        
        if (currentActiveBrush.isGeoSticker) {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer && !isSingleTap) {
			bool startedOnTap = false;

			// On iPhone a stroke starts only if some touch is in the Began phase this frame. Taps
			// set isSingleTap and bypass this check.
			foreach (Touch eachTouch in Input.touches) { 
				if (eachTouch.phase == TouchPhase.Began) {
					startedOnTap = true;
				}
			}

			if (startedOnTap == false) {
				return;
			}
		}
        if (currentActiveBrush.particleSFX != null) {
            NGUITools.PlaySound(currentActiveBrush.particleSFX);
        }

        lastFingerDownLocation = position;
        int fingerIndex = g.fingerIndex;
        Vector2 fingerPos = g.position;

        currentTrackedFingerIndex = fingerIndex;

        // can i prepare to paint a new stroke here? I think yes since brush color won't change dynamically mid stroke or anything.
        var currentBrush = currentActiveBrush;
        Vector2 uvCoord;
        bool uvCalcResult = GetUVCoordFromScreenPos(fingerPos, out uvCoord, currentBrush );
        if (!uvCalcResult) {
            // (10, 10) is far outside the UV range. It marks that the finger went down off the
            // canvas, and the first move on the canvas replaces it instead of drawing a line from
            // it.
            prevUVCoord = TapPositionOutsideRegion;
        }

        if (currentBrush.isCamera) {
            // The camera brush never draws. Clearing the tracked finger makes later move events
            // ignore this touch.
            currentTrackedFingerIndex = -1;
            return;
        }

        // Only allow base brush to draw if this script is activated
        if (SecondaryPanelManager.Instance.currentActivePanel == SecondaryPanelManager.SecondarySelection.camera) {
            currentTrackedFingerIndex = -1;
            return;
        }
        
        Stroke thisStroke = new Stroke();
		thisStroke.brush = currentBrush;
        // The size is floored at 1/1024 so a small brush times the 0.2 minimum scale never
        // produces a zero-sized stamp.
        thisStroke.brushSize = Mathf.Max(currentBrush.brushSize * currentBrushSizeScale, 1f/1024f);
        thisStroke.points = new List<Vector2>();

        

		// Only a tap adds the touched point at finger-down. A drag gets its points from the moves.
		if (isSingleTap) {
			thisStroke.points.Add(uvCoord);        
		}

		AddMirroredPoints(thisStroke, uvCoord);

		paintingActive = true;

        GameObject newStrokeGameObject = new GameObject();
        currentStroke = newStrokeGameObject.AddComponent(typeof(BrushStroke)) as BrushStroke;
        currentStroke.Initialize(uvCoord, thisStroke);



		bool lockToLinesForThisStroke = globalLockToLines && currentBrush.lockToLines;
		if (lockToLinesForThisStroke && regionMapSourceTex != null) {
			// map into texture space
			float aspectRatio = (float)strokeCamera.pixelHeight / (float)strokeCamera.pixelWidth;

			Debug.Log("strokecamera aspect ratio: " + aspectRatio);
			Vector3 vec = (Vector3)uvCoord;
			// This maps a coordinate from -1..1 into 0..1. For example, y = -0.2 gives 0.4. x is
			// first scaled by the stroke camera's height-to-width ratio.
			vec.y = vec.y * 0.5f + 0.5f;
			vec.x = (vec.x * aspectRatio) * 0.5f + 0.5f;
			// The values are clamped so a touch slightly outside the canvas still reads an edge
			// pixel of the region map.
			vec.x = Mathf.Clamp01(vec.x);
			vec.y = Mathf.Clamp01(vec.y);

			// Multiplying by (width - 1) makes 1.0 land on the last pixel instead of one past it.
			int hitPixX = (int)(vec.x * (regionMapSourceTex.width - 1));
			int hitPixY = (int)(vec.y * (regionMapSourceTex.height - 1));

			Color32 hitPixColor = regionMapSourceTex.GetPixel(hitPixX, hitPixY);

			if (currentStroke != null) {
				Material currentStrokeMaterial = currentStroke.material;
				// The alpha of the touched pixel in the region map becomes the reference value.
				// The stroke shader receives this and the map, and the stroke then stays inside
				// the touched region.
				currentStrokeMaterial.SetFloat("_AlphaRefVal", ((float)hitPixColor.a / 255f));
				currentStrokeMaterial.SetTexture("_AlphaRegionMaskTex", regionMapSourceTex);
				currentStroke.material = currentStrokeMaterial;
			}

		} else {
			if (currentStroke != null) {
				Material currentStrokeMaterial = currentStroke.material;
				// Without line locking, the reference is 1 against a white mask, so no region
				// limit is applied.
				currentStrokeMaterial.SetFloat("_AlphaRefVal", 1f);
				currentStrokeMaterial.SetTexture("_AlphaRegionMaskTex", ColouringManager.Instance.whiteTexture);
				currentStroke.material = currentStrokeMaterial;
			}
		}
		//process brush material for line-locking
        ColouringManager.Instance.isModified = true;
        
		// The shared brush material gets the same mask choice as the stroke, so both agree on
		// whether this stroke is locked to lines.
		brushMaterial.SetTexture("_AlphaRegionMaskTex", lockToLinesForThisStroke ? regionMapSourceTex : ColouringManager.Instance.whiteTexture);

        particleTrail.gameObject.transform.position = uiCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, -1f));
        particleTrail.startColor = currentBrush.brushColour;
        if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio) {   
            particleTrail.Play();
        }

        if (uvCalcResult) {
            prevUVCoord = uvCoord;
        }
    }

    public void CacheOffUndoImage() {
		// This must run before the strokes that Undo should be able to remove.
		Graphics.Blit(strokeCameraDoNotClear.targetTexture, ColouringManager.Instance.undoRenderTexture );
    }

    void OnFingerMove(Gesture g) {
        if (g.touchCount != 1) {
            return;
        }

        OnFingerMoveInternal(g.fingerIndex, g.position);
    }

    void OnFingerStationary(Gesture g) {
        if (g.touchCount != 1) {
            return;
        }

        OnFingerMoveInternal(g.fingerIndex, g.position);
    }

    void OnFingerMoveInternal(int fingerIndex, Vector2 fingerPos) {
        if (fingerIndex != currentTrackedFingerIndex) {
            return;
        }

        Brush currentBrush = currentActiveBrush;
        Vector2 uvCoord;
        bool uvCalcResult = GetUVCoordFromScreenPos(fingerPos, out uvCoord, currentBrush);
        if (!uvCalcResult) {
            return;
        }
        // Moves shorter than spacing times size scale are ignored. Splatter brushes (randomRange >
        // 0) and single taps skip this check.
        if (currentBrush.randomRange == 0 && Vector2.Distance (prevUVCoord, uvCoord) < (currentBrush.brushSpacing * currentBrushSizeScale) && !isSingleTap) {
            return;
        }

        // play sound

		if (Vector2.Distance(uvCoord, prevUVCoord) > 0.01f) {
			// sfxTimer counts down in Update. A new clip plays only after the previous one's
			// length has elapsed, and only for moves longer than 0.01 in UV.
			if (brushClips.Length > 0 && sfxTimer < 0) {
				Debug.Log("Play brush clip");
				int randClipIndex = UnityEngine.Random.Range(0, brushClips.Length);
				NGUITools.PlaySound(brushClips[randClipIndex]);
				sfxTimer = brushClips[randClipIndex].length;
			}
		}

        // This catches the off-canvas marker so interpolation does not start from (10, 10).
        if (prevUVCoord.Equals(TapPositionOutsideRegion)) {
            prevUVCoord = uvCoord;
        }
        Stroke thisStroke = new Stroke();
        thisStroke.brush = currentBrush;
        thisStroke.brushSize = Mathf.Max(currentBrush.brushSize * currentBrushSizeScale, 1f/1024f);
        thisStroke.points = new List<Vector2>();

        // THE SPLATTER STUFF
        if (currentBrush.randomRange > 0f) {

            for (int i = 0; i < currentBrush.splatterRate; i++) {
                Vector2 previousPos = uvCoord;
                // Every splatter point is scattered around the current position within
                // randomRange. splatterRate sets how many points are added per move.
                Vector2 randomPos = previousPos + UnityEngine.Random.insideUnitCircle * currentBrush.randomRange;

                thisStroke.points.Add(randomPos);
                prevUVCoord = previousPos;

                // Mirrored points are rotated copies of uvCoord, not of the scattered points.
                AddMirroredPoints(thisStroke, uvCoord);
            }
        } else {
			// Adding extra points for smoothness

			int numExtraPoints = Mathf.FloorToInt(Vector2.Distance(prevUVCoord, uvCoord) / (currentBrush.brushSpacing * currentBrushSizeScale));
			Vector2 startPos = prevUVCoord;
			for (int i = 1; i <= numExtraPoints; i++) {
				Vector2 newIntermediatePoint = Vector2.Lerp(startPos, uvCoord, (float)i / (float)numExtraPoints); // we want to insert this much farther before the current posiion
				thisStroke.points.Add(newIntermediatePoint);
				AddMirroredPoints(thisStroke, newIntermediatePoint);
				// prevUVCoord ends at the last interpolated point, not at uvCoord, so the leftover
				// distance carries into the next move.
				prevUVCoord = newIntermediatePoint;
        	}
        }

        // A tap has no movement to interpolate, and particle brushes need the exact finger
        // position, so the current point is added explicitly.
        if (isSingleTap || thisStroke.brush.particlePrefab != null) {
            thisStroke.points.Add(uvCoord);
            AddMirroredPoints(thisStroke, uvCoord);
        }

        // Sizes and colours are built one per point, so all three arrays passed below have the
        // same length.
        float[] pointSizes = Enumerable.Repeat(thisStroke.brushSize, thisStroke.points.Count).ToArray();

        Color32[] brushColours = Enumerable.Repeat((Color32)thisStroke.brush.brushColour, thisStroke.points.Count).ToArray();

        currentStroke.AddPointsToStroke(thisStroke.points.ToArray(), pointSizes, brushColours, thisStroke, false);

    }

    void OnFingerUpInternal(int fingerIndex, Vector2 position) {
        // Finger-up can arrive from EasyTouch, from the mouse-up fallback in Update and from
        // EndCurrentStroke. This flag makes every call after the first do nothing.
        if (!paintingActive) {
            return;
        }

        this.paintingActive = false;
        // This runs one last move to the release position before ending the stroke, so the final
        // segment is drawn.
        OnFingerMoveInternal(fingerIndex, position);

        if (currentStroke) {
            currentStroke.EndStroke();
        }
        
        // Resetting the tracked finger makes later move events for that finger return immediately.
        currentTrackedFingerIndex = -1;
        currentStroke = null;
        particleTrail.Stop();

    }

	void OnFingerUp (Gesture g) {
        OnFingerUpInternal(g.fingerIndex, g.position);
    }

    public void ActivateNullTool() {
        currentActiveBrush = nullTool;
    }

    void Update() {
        // we gotta do this too!
        // easytouch freaks for some reason on iphone ocasionally.
        if (Input.GetMouseButtonUp(0)) {
            // This is a fallback for missed touch-up events. It is harmless when the stroke has
            // already ended, because of the paintingActive guard.
            OnFingerUpInternal(0, Input.mousePosition);
        }

        totalHeight = FingerPainting.instance.GetComponent<Collider>().bounds.size.y;
        visibleHeight = this.GetComponentsInChildren<BoxCollider>()[0].bounds.size.y;
        
		activeBrush = currentActiveBrush;
		if (activeBrush == null) {
			defaultBrushButton.GetComponent<UIToggle>().value = true;
			defaultBrushButton.GetComponent<ButtonSetBrushSize>().OnClick();
			activeBrush = currentActiveBrush;
		}
        float darkening = 1f;
        // The background is darkened only for particle brushes and only when no stored background
        // is chosen.
        if (activeBrush.particlePrefab && backgroundIndex == -1) {
            darkening = 0.8f;
        }
        GetComponent<Renderer>().material.SetFloat("_BackgroundDarkening", darkening);

		Brush brush = currentActiveBrush;
        if (SecondaryPanelManager.Instance.currentActivePanel == SecondaryPanelManager.SecondarySelection.camera) {
            StartCamera();
        } else {
            StopCamera();
        }
        bool usingGeoSticker = brush.isGeoSticker;
        
        if (geoStickerBackground) {
            geoStickerBackground.SetActive(usingGeoSticker);
        }
        
        sfxTimer -= Time.deltaTime;

        // deal with mouse over edge case
        if (Input.GetMouseButtonUp(0)) {
            paintingActive = false;
        }

        // Handle Symmetry details
        bool symmetrical = ColouringManager.Instance.GetColouringInfo(pictureId).isSymmetrical;

        // The symmetry movie plays at most once per install, using the PlayerPrefs flag.
        // isInitialUpdate is shared with the carving check, so whichever runs first ends the
        // first-update state.
        if (symmetrical && isInitialUpdate) {
            // We show the video for the 'first time' and update this playerprefs parameter
            int symmetricalMovieWatched = PlayerPrefs.GetInt("SymmetryHasEverBeenUsed", 0);
            if (symmetricalMovieWatched == 0) {
                PlayerPrefs.SetInt("SymmetryHasEverBeenUsed", 1);
                UnityEngine.Debug.Log("Time to play the iPhone symmetry video");
                Handheld.PlayFullScreenMovie(symmetryTutorialMovie, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
            }
            isInitialUpdate = false;
        }

        CheckForAndPlayCarvingMovie();
        CheckForPolaroid();
        symmetryCheckbox.gameObject.SetActive(symmetrical);

		#region TraySetup
		// Tray setup here, lets see we want the bandanas off, the histogram on, and we need to do something about the symmetry checkbox
		ColouringManager.ColouringInfo currentPicInfo = ColouringManager.Instance.GetColouringInfo(pictureId);
		// This runs on the first Update after enable: it unselects the toggle in group 1 and
		// selects the paint brush.
		if (renewActiveToggle) {
			// toggle off default brush and toggle on paint brush settings.
			UIToggle.GetActiveToggle(1).value = false;
			paintBrushToggle.value = true;
			renewActiveToggle = false;
		}
		#endregion
	}

    private void CheckForPolaroid() {
        if (!isPolaroidCheck) {
            string pictureName = pictureId.ToString();
            if (pictureName.Contains("Polaroid")) {
                cameraButton.GetComponent<UIToggle>().value = true;
            }
            isPolaroidCheck = true;
        }
    }

    private void CheckForAndPlayCarvingMovie() {
        ColouringManager.ColouringInfo pictureInfo = ColouringManager.Instance.GetColouringInfo(pictureId);
        bool isCarveable = pictureInfo.isCarveable;
        bool shouldPlayMinnieStencilVideo = pictureId.ToString().Contains("GardenPumpkin");
        if (isCarveable && isInitialUpdate) {
            magicPaintingButton.GetComponent<UIToggle>().value = true;
            string movieKey = shouldPlayMinnieStencilVideo ? "MinnieVideoHasEverBeenPlayed" : "MickeyVideoHasEverBeenPlayed";
            int carvingMovieWatched = PlayerPrefs.GetInt(movieKey, 0);
            if (carvingMovieWatched == 0) {
                PlayerPrefs.SetInt(movieKey, 1);
                UnityEngine.Debug.Log("Time to play the iPhone carving video: " + movieKey);
                string carvingVideomovieName = shouldPlayMinnieStencilVideo ? minnieCarvingTutorialMovie : mickeyCarvingTutorialMovie;
                Handheld.PlayFullScreenMovie(carvingVideomovieName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
            }
            isInitialUpdate = false;
        }
    }

    public void OnDrawingComplete(bool saveToDisc = true)
	{ 
        // Nothing is written unless the picture was modified and saving on disable is enabled. A
        // fresh, untouched picture is never saved.
        if (!ColouringManager.Instance.isModified) {
            return;
        }
        if (!ColouringManager.Instance.saveImageOnDisable) {
            return;
        }

        newlyPaintedObject = instance.pictureId;

        Texture2D texture;

        RenderTexture sourceRenderTexture = strokeCameraDoNotClear.targetTexture;
        // ReadPixels reads from the active render texture. The previous active texture is put back
        // afterwards so other rendering is not redirected.
        RenderTexture oldActiveRenderTexture = RenderTexture.active;
        RenderTexture.active = sourceRenderTexture;
        
        texture = new Texture2D(sourceRenderTexture.width, sourceRenderTexture.height, TextureFormat.ARGB32, false);
        texture.filterMode = FilterMode.Bilinear;

        texture.name = "FingerPaintingCopiedTex2D";
        texture.ReadPixels(new Rect(0, 0, sourceRenderTexture.width, sourceRenderTexture.height), 0, 0);
        texture.Apply();
        texture.name = "OnDrawingComplete_" + pictureId.ToString();
        RenderTexture.active = oldActiveRenderTexture;


        try {
            ColouringManager coloringManager = ColouringManager.Instance;
            coloringManager.SaveToDisc(texture, pictureId, savedFileName);

            // Save out the geometrysticker info too
            GeometryStickerManagerCS.Instance.SerializeStickers(savedFileName);
            // The name is cleared after a successful save. A failed save leaves it set.
            savedFileName = null;
            OnNewPictureSaved();
        } catch (System.Exception) {
            Debug.Log("Failed to save. Probably because we were shutting down and FingrPainting was destroyed after colouringmanager");
            // Assume we were unloading
        }

        // The copy is only needed for the save, so it is destroyed here on both paths.
        Destroy(texture);
        texture = null;
	}

	private void DrawCameraPictureQuad(Vector2 pos, float size, Color colour) {
		
		int largerImageWidth = webcamTexture.width;
		int largerImageHeight = webcamTexture.height;
		// Example: 640x480 gives 1024x512, so the ratio is (0.625, 0.9375) of the padded texture.
		float powWidth = UnityEngine.Mathf.NextPowerOfTwo(largerImageWidth);
		float powHeight = UnityEngine.Mathf.NextPowerOfTwo(largerImageHeight);
        
        Debug.Log("Camera width: "+ largerImageWidth + "x" + powWidth);

		Vector2 ratio = new Vector2(largerImageWidth / powWidth, largerImageHeight / powHeight);
		Vector2 offset = new Vector2(0f, 0f);
        // UVS
        Vector2[] outputUVS = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        // Account for mobile webcam flip!
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            if (webcamTexture.videoRotationAngle != 0) {
                // Setting the offset to the used fraction and negating the ratio reverses the UVs.
                // For example, u then runs from 0.625 down to 0.
                offset.x = largerImageWidth / powWidth;
                ratio.x = -ratio.x;
                offset.y = largerImageHeight / powHeight;
                ratio.y = -ratio.y;
            }
		}
		for (int i = 0; i < outputUVS.Length; i++) {
			outputUVS[i] = Vector2.Scale(outputUVS[i], ratio) + offset;
		}
    }

	/// <summary>
	/// Clears the stroke layer RenderTexture so all the old paintings are eradicated
	/// </summary>
	public void Clear() {

        DestroyAllDrawingStrokes();

		ForceClearCamera();

        requireClear = ClearState.Clear;

        foreach (GeoStickerCS geoSticker in NGUITools.FindActive<GeoStickerCS>()) {
            Destroy(geoSticker.gameObject);
        }
        
    }

}
