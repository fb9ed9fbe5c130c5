/*
 * Handles touch on the sticker canvas: a press picks the geometry sticker under it, holding drags
 * it, pinches scale it and twists rotate it. Screen positions go through FingerPainting's UV
 * mapping and are scaled by the sticker camera's orthographic size to get points for Physics2D
 * lookups. Awake stores the static Instance and deactivates the object, so the EasyTouch handlers
 * are subscribed only once something activates it again. Drag, pinch and twist act only while the
 * current brush is a geometry sticker.
 */
using UnityEngine;

public class GeoStickerBackground : MonoBehaviour {

    /// <summary>
    /// Holds whichever instance ran Awake last.
    /// </summary>
    public static GeoStickerBackground Instance;

    public GameObject imageGeo;

    public Camera stickerCamera;

    private bool initialUpdate = true;
    public float scaleMin = 1f;
    public float scaleMax = 12f;
    public float scaleStrength = 0.02f;
    public float particleSpacing = 1f;

    private Vector2 dragStartPos;
    /// <summary>
    /// Set on each press and read on every later frame the button stays held, so a drag that began
    /// off a sticker moves nothing.
    /// </summary>
    public bool touchStartedOnSticker = false;
    /// <summary>
    /// While true, presses are not tested for stickers.
    /// </summary>
    public bool touchIsUI = false;

    private Vector2 stickerOffset;
    private float prevTwist;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        EasyTouch.On_PinchIn += OnPinchIn;
        EasyTouch.On_PinchOut += OnPinchOut;
        EasyTouch.On_PinchEnd += OnPinchEnd;
        EasyTouch.On_Twist += OnTwist;
    }

    void OnDisable()
    {
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
        EasyTouch.On_PinchEnd -= OnPinchEnd;
        EasyTouch.On_Twist -= OnTwist;
    }

    void Update()
    {
        // Points EasyTouch at the sticker camera once, on the first Update where a camera is
        // assigned.
        if (initialUpdate && stickerCamera)
        {
            EasyTouch.SetCamera(stickerCamera);
            initialUpdate = false;
        }

        if (Input.GetMouseButtonDown(0) && !touchIsUI)
        {
            // didn't touch a UI element - check if it's a sticker.

            Vector2 pos = GetStickerCanvasSpaceCoordFromScreenCoord(Input.mousePosition);
            Collider2D coll = Physics2D.OverlapPoint(pos);

            Debug.Log("Canvas Space Pos: " + pos);
            // Cleared on every press, so a press that misses ends any earlier drag.
            touchStartedOnSticker = false;
            
            if (coll != null && coll.GetComponent<GeoStickerCS>())
            {
                Debug.Log("Sticker GameObject: " + coll.name);
                GeometryStickerManagerCS.Instance.SetActiveStickerObject(coll.gameObject);
                GeometryStickerManagerCS.Instance.ResortStickers();
                touchStartedOnSticker = true;

                // set up offset so we can move sticker easily
                Vector2 objectPos = coll.transform.position;
                // Example: sticker at (2, 1), press at (1.5, 0.5) gives offset (0.5, 0.5); moving
                // to (3, 3) places it at (3.5, 3.5), so the sticker keeps its grip point instead
                // of jumping.
                stickerOffset = objectPos - pos;
            }
        }
        else if (Input.GetMouseButton(0) && touchStartedOnSticker)
        {
            // process drag
            OnDrag();
        }
    }

    Vector2 GetStickerCanvasSpaceCoordFromScreenCoord(Vector2 screenCoord)
    {
        Vector2 pos;
        FingerPainting.instance.ScreenToUVSpace(screenCoord, out pos);
        
        // Scale to stickerCamera's size
        pos = pos * stickerCamera.orthographicSize;
        Debug.Log("Finger Press on sticker canvas at: " + pos.ToString("G4"));
        return pos;
    }

    GameObject PinchSelect(Gesture gesture)
    {
        Vector2 pos = GetStickerCanvasSpaceCoordFromScreenCoord(Input.mousePosition);
        Collider2D coll = Physics2D.OverlapPoint(pos);

        if (coll != null)
        {
            Debug.Log("Pinching " + coll.name);
            return coll.gameObject;
        }
        else
        {
            Debug.Log("No object to pinch");
            return null;
        }
    }

    void OnDragStart(Gesture g)
    {
    }

    void OnDrag()
    {
        Debug.Log("GeoStickerBackground.OnDrag()");
        if (!FingerPainting.instance.currentActiveBrush.isGeoSticker)
        {
            Debug.Log("Early out because not geosticker");
            return;
        }
        // Single finger drag is handled here rather than through EasyTouch.

        if (touchStartedOnSticker && EasyTouch.instance.fingers[0] != null)
        {
            // Uses EasyTouch's first finger rather than Input.mousePosition, then adds the offset
            // saved on press.
            Vector3 pos = GetStickerCanvasSpaceCoordFromScreenCoord(EasyTouch.instance.fingers[0].position);
            GeometryStickerManagerCS.Instance.MoveSticker(pos + (Vector3)stickerOffset);
        }
        else
        {
            Debug.Log("touch did not start on sticker");
        }
    }

    void OnTwist(Gesture g)
    {
        if (!FingerPainting.instance.currentActiveBrush.isGeoSticker)
        {
            return;
        }

        if (GeometryStickerManagerCS.Instance.activeStickerObject)
        {
            GameObject activeSticker = GeometryStickerManagerCS.Instance.activeStickerObject;
            // Each twist event adds its angle as a rotation about z.
            activeSticker.transform.Rotate(new Vector3(0f, 0f, g.twistAngle));
        }
    }

    void OnPinchIn(Gesture g)
    {
        if (!FingerPainting.instance.currentActiveBrush.isGeoSticker)
        {
            return;
        }

        if (GeometryStickerManagerCS.Instance.activeStickerObject)
        {
            GameObject activeSticker = GeometryStickerManagerCS.Instance.activeStickerObject;
            // Example: scale 3, deltaPinch 50, strength 0.02 gives 3 - 1 = 2, then clamped to
            // [scaleMin, scaleMax]. Only x is read and z is set to 1, so x and y stay equal.
            float newScale = g.deltaPinch * scaleStrength;
            newScale = activeSticker.transform.localScale.x - newScale;
            newScale = Mathf.Clamp(newScale, scaleMin, scaleMax);
            activeSticker.transform.localScale = new Vector3(newScale, newScale, 1f);
        }
    }

    void OnPinchOut(Gesture g)
    {
        if (!FingerPainting.instance.currentActiveBrush.isGeoSticker)
        {
            return;
        }
        if (GeometryStickerManagerCS.Instance.activeStickerObject)
        {
            GameObject activeSticker = GeometryStickerManagerCS.Instance.activeStickerObject;
            float newScale = g.deltaPinch * scaleStrength;
            // Same as pinch in, but the step is added, e.g. 3 + 1 = 4.
            newScale = activeSticker.transform.localScale.x + newScale;
            newScale = Mathf.Clamp(newScale, scaleMin, scaleMax);
            activeSticker.transform.localScale = new Vector3(newScale, newScale, 1f);
        }
    }

    void OnPinchEnd(Gesture g)
    {
        // Runs after every pinch, whatever brush is active.
        GeometryStickerManagerCS.Instance.SetupVectorLine();
    }
}
