/*
 * Keeps the catalogue of colourable pictures and creates the render targets that the painting is
 * drawn into, then saves finished paintings and their thumbnails. Awake runs before Start, so it
 * fills the picture dictionary from child ColouringInfoData objects and then destroys those
 * children. Start then creates the render textures and wires them to the cameras and materials.
 * Later lookups, file naming and saving all key pictures by PictureId, which is a palette group
 * plus an index string. Paths, PlayerPrefs keys and saved file names are all built from
 * PictureId.ToString, so the same picture always maps to the same names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class ColouringManager : TypedSingleton<ColouringManager> {
    public FingerPainting fingerPainting;

    public RenderTexture strokeRenderTexture;
    public RenderTexture strokeRenderTextureStatic;
    public RenderTexture stickerRenderTexture;
    public RenderTexture backgroundRenderTexture;
    public RenderTexture undoRenderTexture;

    public Camera strokeCamera;
    public Camera strokeCameraDoNotClear;
    public Camera stickerCamera;
    public Camera particleCamera;
    public Camera backgroundCamera;

    public Material fingerPaintingMaterial;
    public Material backgroundQuadMaterial;

    public Texture whiteTexture;
    public Texture blackTexture;
    public Texture zeroTexture;

    public AudioClip snowmanStickerStuckClip;
    public AudioClip snowmanStickerUnstuckClip;

    public Texture2D toonLightingRamp;
    public Texture2D characterToonLightingRamp;

    public bool isModified = false;
	public bool saveImageOnDisable;

    private Guid latestGuid;
    public string latestThumbnailPath;

    public AssetBundle loadedBundle;

    public Material blitFromPictureToTextureMaterial;

    public ColourPaletteGroup lastActiveGroup;
    public ColourPalette[] palettes;

    /// <summary>
    /// Full-resolution canvas size in pixels. CreateRenderTextures halves it on devices that don't
    /// use retina assets.
    /// </summary>
    private int fullRTWidth = 1536;
    private int fullRTHeight = 2730;

    /// <summary>
    /// Identifies a picture by its palette group and its index string. It is used as the dictionary
    /// key and as the stem of every saved file name and preference key.
    /// </summary>
    public struct PictureId {
        private ColourPaletteGroup paletteGroup;
        private string pictureIdx;

        public PictureId(ColourPaletteGroup aPaletteGroup,        string aPictureIdx) {
            paletteGroup = aPaletteGroup;
            pictureIdx = aPictureIdx;
        }

        public override bool Equals(object obj) {
            // Two ids are equal only when both the group and the index string match. Any boxed
            // object that is not a PictureId compares unequal.
            return obj is PictureId && this == (PictureId)obj;
        }

        /// <summary>
        /// Combines the hashes of the two fields with XOR, so ids that are equal under == always
        /// hash alike.
        /// </summary>
        public override int GetHashCode() {
            return paletteGroup.GetHashCode() ^ pictureIdx.GetHashCode();
        }

        public override string ToString() {
            return paletteGroup.ToString() + "_" + pictureIdx;
        }

        /// <summary>
        /// Compares the index with string equality, so "03" and "3" are different pictures.
        /// </summary>
        public static bool operator ==(PictureId x, PictureId y) {
            return x.paletteGroup == y.paletteGroup && x.pictureIdx == y.pictureIdx;
        }

        public static bool operator !=(PictureId x, PictureId y) {
            return !(x == y);
        }

     
    };

    /// <summary>
    /// The member names are written into asset paths and saved file names, and StringToPictureId
    /// parses them back. Renaming a member therefore changes where its files are looked for, and
    /// saved names that use the old member no longer parse.
    /// </summary>
    public enum ColourPaletteGroup {
        Frozen,
        BH6,
        PalPets,
        Princess,
        Cars2,
        Mickey,

        Blank, //This is a special VirtualGroup, For usage in analytics
        Cind,
        Cruise01,
        Cruise02,
        Cruise03,
    };

    [System.Serializable]
    public class ColourPalette {
        private string name;
        public Color[] colours;
    }

    [System.Serializable]
    public class ColouringInfo {
        public int updateBitmask;
        public bool[] updateBools;
        public Texture2D PrepaintedColouringLineImage;
        public Texture2D colouringLineImage;
        public SceneManager.SceneId packId;
        public String packPictureIdx;
        /// <summary>
        /// Built fresh on each read from paletteGroup and packPictureIdx, so it always follows the
        /// current values of those two fields.
        /// </summary>
        public PictureId pictureId {
            get { return new PictureId(paletteGroup, packPictureIdx); }
        }
        public Texture2D baseSkinPaintingTex;
        public string baseSkinPaintingTexResourceName;
        public string name;
        public GameObject revealObjectPrefab;
        public string revealAnimationName;
        public bool revealEffectEnabled;
        public float revealMayaOrthoCameraWidth = 100;
        public string revealRotationBone = string.Empty;
        public float revealRotationDegrees = 360;
        public bool revealRotationPingPong = false;
        public float revealChainEndDelay = 0.5f;
        public AudioClip revealAudioClip;
        public AudioClip audioClip;

        public ColourPaletteGroup paletteGroup;

        public string colouringLineImageResourceName {
            get {
                // For group Frozen and index "03" this gives streamingAssetsPath +
                // "/CSSourceLineArt/Frozen/Frozen 03/Frozen_03_lineartAA.png".
                string result = Application.streamingAssetsPath + "/CSSourceLineArt/" + paletteGroup + "/" + paletteGroup + " " + packPictureIdx + "/" + paletteGroup + "_" + packPictureIdx + "_lineartAA.png";
                Debug.Log("Returning line art string: " + result);
                return result;
            }   //<~read-only
        }
        public string colouringLineImageAssetName {
            get {
                string result = paletteGroup + "_" + packPictureIdx + "_lineartAA.png";
                return result;
            }
        }
        public string colouringLineThumbnailImageResourceName {
            get {
                // Relative path with no extension: for Frozen and "03" it is
                // "CSSourceLineArt/Frozen/Frozen 03/Frozen_03_lineArtAA".
                string result = "CSSourceLineArt/" + paletteGroup + "/" + paletteGroup + " " + packPictureIdx + "/" + paletteGroup + "_" + packPictureIdx + "_lineArtAA";
                Debug.Log("Returning line art string: " + result);
                return result;
            }   //<~read-only
        }
        public bool isExamRoom = true;

        public bool isSymmetrical;
        public bool isCarveable;
        public bool isSnowman;

        public bool shaderReplacementDuringReveal = true;
        private bool isDirty; //Indicates that this picture has been updated since we last saved it as progress.
    }

    [HideInInspector]
    public UICamera uiCamera;

    public ColouringInfo[] colouringInfos;

    /// <summary>
    /// Filled once in Awake and returned by every lookup method below. When Awake finds a duplicate
    /// key, the later entry replaces the earlier one.
    /// </summary>
    private Dictionary<PictureId, ColouringInfo> colouringInfoDictionaryBase =
                    new Dictionary<PictureId, ColouringInfo>();

    /// <summary>
    /// isStarted is static, so other code can check whether the render textures exist before using
    /// the cameras' targets.
    /// </summary>
    void Start() {
        CreateRenderTextures();
        isStarted = true;
    }

    public static bool isStarted = false;
    /// <summary>
    /// Creates every render target and points each camera and material at it. It must run before
    /// anything draws, because until then the cameras have no target texture.
    /// </summary>
    public void CreateRenderTextures() {

        int renderTextureWidth = fullRTWidth;
        int renderTextureHeight = fullRTHeight;

        // Without retina assets 1536x2730 becomes 768x1365, and the half-size targets below become
        // 384x682, since integer division drops the remainder.
        if (!BootStrap.useRetinaAssets) {
            renderTextureWidth /= 2;
            renderTextureHeight /= 2;
        }

        strokeRenderTextureStatic = new RenderTexture(renderTextureWidth, renderTextureHeight, 0, RenderTextureFormat.ARGB32);
        strokeRenderTextureStatic.name = "StrokeRTStatic";

        // The undo and background targets are created at half the canvas size in both width and
        // height.
        undoRenderTexture = new RenderTexture(renderTextureWidth/2, renderTextureHeight/2, 0, RenderTextureFormat.ARGB32);
        undoRenderTexture.name = "UndoRT";

        stickerRenderTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 0, RenderTextureFormat.ARGB32);
        stickerRenderTexture.name = "StickerRT";

        strokeRenderTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 0, RenderTextureFormat.ARGB32);
        strokeRenderTexture.name = "StrokeRT";
        backgroundRenderTexture = new RenderTexture(renderTextureWidth/2, renderTextureHeight/2, 0, RenderTextureFormat.ARGB32);    //<~half size
        backgroundRenderTexture.name = "BackgroundRT";

        // The particle camera draws into the sticker texture and clears only depth, so particles
        // land on top of the stickers already there instead of wiping them.
        particleCamera.targetTexture = stickerRenderTexture;
        particleCamera.clearFlags = CameraClearFlags.Depth;

        strokeCamera.targetTexture = strokeRenderTexture;
        strokeCameraDoNotClear.targetTexture = strokeRenderTextureStatic;
        stickerCamera.targetTexture = stickerRenderTexture;
        backgroundCamera.targetTexture = backgroundRenderTexture;

        // The painting material samples the accumulated strokes as its main texture and the live
        // strokes as _DynamicStrokesTex. It reads the sticker texture for both the sticker and the
        // particle slots, since both cameras render into it.
        fingerPaintingMaterial.mainTexture = strokeCameraDoNotClear.targetTexture;
        fingerPaintingMaterial.SetTexture("_DynamicStrokesTex", strokeCamera.targetTexture);
        fingerPaintingMaterial.SetTexture("_StickerTex", stickerRenderTexture);
        fingerPaintingMaterial.SetTexture("_ParticleTex", stickerRenderTexture);



        // Each camera's aspect is matched to its target, for example 768/1365 ≈ 0.563, so the
        // drawing is not stretched.
        strokeCamera.aspect = (float)strokeRenderTexture.width / (float)strokeRenderTexture.height;
        strokeCameraDoNotClear.aspect = (float)strokeRenderTextureStatic.width / (float)strokeRenderTextureStatic.height;
        stickerCamera.aspect = (float)stickerRenderTexture.width / (float)stickerRenderTexture.height;
        particleCamera.aspect = (float)stickerRenderTexture.width / (float)stickerRenderTexture.height;
        backgroundCamera.aspect = (float)backgroundRenderTexture.width / (float)backgroundRenderTexture.height;

        // FingerPainting is given the same background texture that the background quad shows.
        // SaveToDisc later reads this texture back.
        fingerPainting.backgroundRenderTexture = backgroundRenderTexture;
        backgroundQuadMaterial.mainTexture = backgroundRenderTexture;
    }
    

    /// <summary>
    /// Gives 512 on devices with more than 512 MB of system memory and 384 on the rest.
    /// </summary>
    public static int GetTextureSizeForThisDevice() {

        if (IsHighMemoryDevice()) {
            return 512;
        }

        return 384;
    }
    public static RenderTextureFormat GetTextureFormatForThisDevice() {
        // Only iPhone players with 512 MB or less get the 16-bit ARGB1555 format; every other
        // device gets ARGB32.
        if (Application.platform == RuntimePlatform.IPhonePlayer && !IsHighMemoryDevice()) {
            Debug.Log("Picking 16-bit RGBA format");
            return RenderTextureFormat.ARGB1555;
        }
        return RenderTextureFormat.ARGB32;
    }

    /// <summary>
    ///  512 mb of memory is low..
    /// </summary>
    public static bool IsHighMemoryDevice() {
        // systemMemorySize is in megabytes, so a device reporting exactly 512 counts as low
        // memory.
        return SystemInfo.systemMemorySize > 512;
    }

    public static PictureId StringToPictureId(String s) {
        // The inverse of PictureId.ToString: "Frozen_03" gives group Frozen and index "03".
        string[] parts = s.Split(new char[] { '_' }, 2);
        // Splits at the first underscore only, so "Frozen_03_x" gives index "03_x". Input with no
        // underscore throws IndexOutOfRangeException, and a first part that names no group makes
        // Enum.Parse throw.
        PictureId pictureId = new PictureId((ColourPaletteGroup)Enum.Parse(typeof(ColourPaletteGroup), parts[0]), parts[1]);
        return pictureId;
    }

    void Awake() {
        // Sets the static FingerPainting instance here in Awake, so other scripts can use it from
        // their own Start onward.
        FingerPainting.instance = fingerPainting;

        Application.targetFrameRate = 60;

        ColouringInfoData[] packPictureInfoDatas = GetComponentsInChildren<ColouringInfoData>();
        foreach (var packPictureInfoData in packPictureInfoDatas) {
            ColouringInfo packPictureInfoThatGetsDestroyed = packPictureInfoData.data;

            Component[] renderComponents =
                packPictureInfoThatGetsDestroyed.revealObjectPrefab.GetComponentsInChildren(typeof(Renderer), true);

            // A duplicate id is logged as an error and then overwritten on the next line, so the
            // last child found wins.
            if (GetCurrentColouringInfoDictionary().ContainsKey(packPictureInfoThatGetsDestroyed.pictureId)) {
                Debug.LogError("Duplicate key in colouring manager: " + packPictureInfoThatGetsDestroyed.pictureId + "On Object: " + packPictureInfoThatGetsDestroyed.name);
            }
            GetCurrentColouringInfoDictionary()[packPictureInfoThatGetsDestroyed.pictureId] = packPictureInfoThatGetsDestroyed;

            // Only the data object itself is kept. Its GameObject is destroyed after its data is
            // taken into the dictionary.
            Destroy(packPictureInfoData.gameObject);
        }
    }

    public static string GetUpdatePathPostfix() {
        return String.Empty;
    }

    public static string GetPictureFolderPath() {
        return Application.persistentDataPath + "/Pictures" + GetUpdatePathPostfix();
    }

    /// <summary>
    /// Gives, for example, "Frozen_03_&lt;new guid&gt;.png". Each call returns a new name, so
    /// repeated saves never overwrite one another.
    /// </summary>
    public static string GetNewPictureFileName(PictureId pictureId) {
        return pictureId + "_" + Guid.NewGuid() + ".png";
    }

    public static string GetPictureThumbnailFileNameGUID(Guid guid, PictureId pictureId) {
        return GetPictureFolderPath() + "/TN_" + pictureId + "_" + guid + ".jpg";
    }

    public static string GetPictureFileNameSaved(string savePath) {
        return GetPictureFolderPath() + "/" + savePath;
    }

    public static string GetPictureFileNameThumbnailSaved(string savePath) {
        // "Frozen_03_abc.png" becomes "<folder>/TN_Frozen_03_abc.jpg". Replace acts on every
        // ".png" in the combined path, not only on the extension.
        return (GetPictureFolderPath() + "/TN_" + savePath).Replace(".png", ".jpg");
    }

    private static string GetPictureMagicLevelKey(PictureId pictureId) {
        return "Magic_" + pictureId;
    }

    private void SetPictureMagicLevelInPlayerPrefs(PictureId pictureId, float magicLevel) {
        string key = GetPictureMagicLevelKey(pictureId);
        PlayerPrefs.SetFloat(key, magicLevel);
    }

    private float GetPictureMagicLevelInPlayerPrefs(PictureId pictureId) {
        string key = GetPictureMagicLevelKey(pictureId);
        // PlayerPrefs.GetFloat returns 0 when the key was never set, so a picture that was never
        // saved reads as level 0.
        float val = PlayerPrefs.GetFloat(key);
        return val;
    }

    public DirectoryInfo GetAllThumbnails() {
        DirectoryInfo result = new DirectoryInfo(GetPictureFolderPath());
        return result;
    }

    public bool ContainsKey(PictureId pictureId) {
        return GetCurrentColouringInfoDictionary().ContainsKey(pictureId);
    }

    public Dictionary<PictureId, ColouringInfo> GetCurrentColouringInfoDictionary() {
        return colouringInfoDictionaryBase;

    }

    [HideInInspector]
    public Dictionary<PictureId, ColouringInfo> ColouringInfoDictionary {
        get {
            return GetCurrentColouringInfoDictionary();
        }    //<~read-only
    }


    /// <summary>
    /// On Android we use nothing, and on others we use "file://".
    /// </summary>
    public static string GetWWWPrefixForStreamingAssets() {
        // On Android the streaming assets path already carries its own scheme, so no prefix is
        // added there.
        if (Application.platform != RuntimePlatform.Android) {
            return "file://";
        }
        return string.Empty;
    }

    public AudioClip GetPictureAudioClip(PictureId pictureId) {
        // This getter and the two like it index the dictionary directly and throw
        // KeyNotFoundException for an unknown id. GetColouringInfo is the variant that returns
        // null instead.
        return GetCurrentColouringInfoDictionary()[pictureId].audioClip;
    }

    public Texture2D GetColouringLineTexture(PictureId pictureId) {
        return GetCurrentColouringInfoDictionary()[pictureId].colouringLineImage;
    }

    public ColouringInfo GetColouringInfo(PictureId pictureId) {
        ColouringInfo result = null;
        // A missing key is caught and logged, and the method returns null. Callers must check the
        // result.
        try {
            result = GetCurrentColouringInfoDictionary()[pictureId];
        } catch (Exception) {
            Debug.Log("Could not find key in dictionary: " + pictureId);

        }
        return result;
    }

    public String GetPictureName(PictureId pictureId) {
        return GetCurrentColouringInfoDictionary()[pictureId].name;
    }

    public void SaveToDisc(Texture2D texture, PictureId pictureId, string savePath) {
        Debug.Log("Saving using previous save path of : " + savePath);

        // A fresh guid is made on every save. It names the thumbnail only when no save path is
        // given.
        latestGuid = Guid.NewGuid();

        string folderPath = GetPictureFolderPath();

        if (savePath == null) {
            Debug.LogError("Image should always have a filename");
        }
        string fileName = GetPictureFileNameSaved(savePath);

        // save data for if we open the same picture again
        // pictureId.background data
        string data_filename = Path.GetFileName(fileName);
        // The background choice is stored under the painting's file name, for example
        // "Frozen_03_abc.png_backgroundIndex", so that reopening that file restores the same
        // background.
        string data_key = data_filename + "_backgroundIndex";
        Debug.Log("Saving background index:  for picture key: " + data_key);
        PlayerPrefs.SetInt(data_key, FingerPainting.instance.backgroundIndex);

        // The folder is created before the first file write, because File.WriteAllBytes fails if
        // the directory does not exist.
        if (!Directory.Exists(folderPath)) {
            Directory.CreateDirectory(folderPath);
        }

        byte[] result = texture.EncodeToPNG();
        Debug.Log("Writing picture to: " + fileName);
        Debug.Log("Saving PNG: " + fileName);
        File.WriteAllBytes(fileName, result);

        //Save background texture to disc
        if (FingerPainting.instance.customBackground) {

            // ReadPixels copies from whichever render texture is active, so the background target
            // is made active before reading. The custom background is then written next to the
            // painting as "<name>_background.png".
            RenderTexture.active = FingerPainting.instance.backgroundRenderTexture;

            Texture2D backgroundTexture = null;

                backgroundTexture =
                    new Texture2D(RenderTexture.active.width, RenderTexture.active.height, TextureFormat.ARGB32, false);
                backgroundTexture.filterMode = FilterMode.Bilinear;
                backgroundTexture.name = "FingerPaintingCopiedTex2D";

            backgroundTexture.ReadPixels(new Rect(0, 0, RenderTexture.active.width, RenderTexture.active.height), 0, 0);
            backgroundTexture.Apply();
            backgroundTexture.name = "OnDrawingComplete_" + pictureId;

            byte[] backgroundPngResult = backgroundTexture.EncodeToPNG();
            File.WriteAllBytes(fileName.Replace(".png", "_background.png"), backgroundPngResult);
            NGUITools.Destroy(backgroundTexture);
        }

        string thumbNailSavePath;
        // With no save path, the thumbnail name is built from latestGuid. Otherwise it is the save
        // path with a TN_ prefix and a .jpg extension. latestThumbnailPath keeps the result for
        // other code to read.
        if (savePath == null) {
            thumbNailSavePath = GetPictureThumbnailFileNameGUID(latestGuid, pictureId);
        } else {
            thumbNailSavePath = GetPictureFileNameThumbnailSaved(savePath);
        }
        latestThumbnailPath = thumbNailSavePath;

        // The painting's material is copied so that the crop below does not change the scale and
        // offset of the live material on screen. The copy is destroyed at the end.
        Material mat = new Material(FingerPainting.instance.GetComponent<Renderer>().material);
        Texture materialTexture = mat.mainTexture;

        int imageSize = materialTexture.width;
        Debug.Log("Device thumbnail width is: " + imageSize);

        float aspect = FingerPainting.instance.paintingAspectRatio;

        // The height follows the painting's aspect: a 768-wide texture with aspect 1.5 gives a
        // 768x1152 render, and 384x576 for the half-size copy.
        int height = Mathf.RoundToInt(imageSize * aspect);
        Debug.Log("Saving thumbnail at size: " + imageSize + "x" + height);
        RenderTexture renderTexture = RenderTexture.GetTemporary(imageSize, height, 0, RenderTextureFormat.ARGB32);
        renderTexture.name = "ThumbnailRT";
        renderTexture.filterMode = FilterMode.Bilinear;

        // Crops to the visible band, centred vertically. If 80% of the total height is visible,
        // the scale is 0.8 and the offset is 0.1, so 10% is cut from the top and from the bottom.
        float visibleFraction = FingerPainting.instance.visibleHeight / FingerPainting.instance.totalHeight;
        float offset = (1f - visibleFraction) / 2f;
        mat.mainTextureScale = new Vector2(1, visibleFraction);
        mat.mainTextureOffset = new Vector2(0, offset);

        // Drawing the source through the copied material applies its shader and the crop while it
        // renders into the temporary target.
        Graphics.Blit(materialTexture, renderTexture, mat);
        // A second blit into a half-size target produces the small thumbnail, while the first
        // target is kept for the full-size copy.
        RenderTexture halfSizeRenderTexture = RenderTexture.GetTemporary(renderTexture.width / 2, renderTexture.height / 2, 0, RenderTextureFormat.ARGB32);
        Graphics.Blit(renderTexture, halfSizeRenderTexture);
        Texture2D tex = new Texture2D(halfSizeRenderTexture.width, halfSizeRenderTexture.height, TextureFormat.ARGB32, false);
        tex.name = "Thumbnail";

        Texture2D fullSizedTex = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
        fullSizedTex.name = "FullSizeThumbnail";

        // The previously active render texture is saved and restored after both reads, so code
        // that draws after this save sees the same target as before.
        RenderTexture oldRT = RenderTexture.active;
        RenderTexture.active = halfSizeRenderTexture;
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        tex.Apply();

        RenderTexture.active = renderTexture;
        fullSizedTex.ReadPixels(new Rect(0, 0, fullSizedTex.width, fullSizedTex.height), 0, 0);
        fullSizedTex.Apply();

        RenderTexture.active = oldRT;

        byte[] thumbnailResult = tex.EncodeToJPG();
        Debug.Log("Saving thumbnail: " + thumbNailSavePath);
        File.WriteAllBytes(thumbNailSavePath, thumbnailResult);

        byte[] fullSizedThumbnailResult = fullSizedTex.EncodeToJPG();
        // The full-size image goes to the same path with SS_ in place of TN_, alongside the TN_
        // thumbnail.
        string fullSizedThumbNailSavePath = thumbNailSavePath.Replace("/TN_", "/SS_");
        Debug.Log("Saving thumbnail: " + fullSizedThumbNailSavePath);
        File.WriteAllBytes(fullSizedThumbNailSavePath, fullSizedThumbnailResult);

        NGUITools.Destroy(tex); //don't need this anymore, save memory!
        NGUITools.Destroy(fullSizedTex);
        NGUITools.Destroy(mat);

        // Temporary render textures go back to Unity's pool; the Texture2D copies were destroyed
        // just above.
        RenderTexture.ReleaseTemporary(halfSizeRenderTexture);
        RenderTexture.ReleaseTemporary(renderTexture);
    }

    void SaveThumbNailToDisc(Texture2D sourcePicture, String galleryThumbnailPath) {
    }

    public bool CheckToolAvailable(ColourPaletteGroup toolGroup) {
        // A tool is available when its group matches the current picture's group. On a Blank
        // picture, CheckBlank decides instead.
        ColourPaletteGroup latestGroup = GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup;
        if (latestGroup == toolGroup) {
            return true;
        }
        else if (latestGroup == ColourPaletteGroup.Blank) {
            return CheckBlank(toolGroup);
        }
        else {
            return false;
        }
    }

    public bool CheckBlank(ColourPaletteGroup target) {
        // Among the Cruise groups, only Cruise01 can pass, and only once cruiselinePack01 is
        // purchased; Cruise02 and Cruise03 are always refused. Every non-Cruise group is allowed.
        if (target == ColourPaletteGroup.Cruise01 || target == ColourPaletteGroup.Cruise02 || target == ColourPaletteGroup.Cruise03) {

            if (target == ColourPaletteGroup.Cruise01 && StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.cruiselinePack01)) {
                return true;
            }
            else {
                return false;
            }
        }
        return true;
    }

    public IEnumerator LoadAssetBundle(string bundleName) {
        //unload the previous assetbundle

        if (loadedBundle != null) {
            // Unload(true) also destroys the objects already loaded from the old bundle, so
            // nothing taken from it can be used after this line.
            loadedBundle.Unload(true);
            loadedBundle = null;
        }
        string urlToBundle = Application.streamingAssetsPath + "/Bundles/" + bundleName;
        if (Application.platform != RuntimePlatform.Android) {
            urlToBundle = "file://" + urlToBundle;
        }

        Debug.Log("Opening assetbundle at: " + urlToBundle);
        WWW www = new WWW(urlToBundle);
        yield return www;

        // loadedBundle is assigned before the error check, so after a failed load it holds
        // whatever the WWW returned.
        loadedBundle = www.assetBundle;
        if (string.IsNullOrEmpty(www.error)) {
            Debug.Log("Loaded asset bundle");
        } else {
            Debug.LogError("Failed to load assetbundle: " + www.error);
        }
        // The WWW is disposed once the bundle reference has been taken from it. loadedBundle stays
        // loaded until the next call unloads it.
        www.Dispose();
    }

    void Update() {

    }
}
