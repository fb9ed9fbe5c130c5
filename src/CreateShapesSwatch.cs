/*
 * Keeps a grid of shape brush buttons rebuilt for the current picture. Enabling builds it at once
 * and subscribes to FingerPainting.NewPicture, so each new picture clears and rebuilds the grid
 * until disabling unsubscribes. Shapes from available groups come first, with the first
 * numberForFree of each group unlocked. The plain shape textures follow, all of them unlocked.
 */
using UnityEngine;

public class CreateShapesSwatch : MonoBehaviour {
    [System.Serializable]
    public class GroupShapes
    {
        public ColouringManager.ColourPaletteGroup group;
        public Texture[] extraShapes;
    }
    public Texture[] shapeTextures;
    public GameObject baseShapeButton;
    public int numberForFree;
    public GroupShapes[] groupShapes;
    void OnEnable() {
        NewPicture();
        FingerPainting.NewPicture += NewPicture;
    }

    void OnDisable() {
        // This must remove the same handler that OnEnable added, or a disabled swatch would go on
        // rebuilding for every new picture.
        FingerPainting.NewPicture -= NewPicture;
    }

    void NewPicture() {
        DestroyChildren();
        SetupShapes();
    }

    void DestroyChildren()
    {
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        // Destroy is deferred, so detaching first keeps the old buttons out of the rebuilt grid.
        transform.DetachChildren();
        GetComponent<UIGrid>().Reposition();
    }

    void SetupShapes()
    {
        foreach (var shape in groupShapes)
        {
            if(TypedSingleton<ColouringManager>.Instance.CheckToolAvailable(shape.group))
            { 
                for (int i=0; i<shape.extraShapes.Length; i++)
                {
                    GameObject _newButton = NGUITools.AddChild(gameObject, baseShapeButton);
                    // Each texture is used both as the button's first brush texture and as its
                    // displayed image.
                    _newButton.GetComponentInChildren<ButtonSetBrushSize>().Brush.brushTextures[0] = shape.extraShapes[i];
                    var toggle = _newButton.GetComponentInChildren<UIToggle>();
                    _newButton.GetComponent<UITexture>().mainTexture = shape.extraShapes[i];
                    if(i<numberForFree) {
                        _newButton.GetComponent<ToolUnlockControl>().OverrideLock();
                    }
                    _newButton.GetComponent<ToolUnlockControl>().SetGroup(shape.group);
                }
            } 
        }

        for (int i=0; i<shapeTextures.Length; i++)
        {
            GameObject _newButton = NGUITools.AddChild(gameObject, baseShapeButton);
            _newButton.GetComponentInChildren<ButtonSetBrushSize>().Brush.brushTextures[0] = shapeTextures[i];
            var toggle = _newButton.GetComponentInChildren<UIToggle>();
            _newButton.GetComponent<UITexture>().mainTexture = shapeTextures[i];
            // Plain shapes are unlocked whatever numberForFree is.
            _newButton.GetComponent<ToolUnlockControl>().OverrideLock();
        }
        GetComponent<UIGrid>().Reposition();
        transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
