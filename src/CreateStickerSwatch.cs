/*
 * Rebuilds a scrolling list of sticker buttons each time it is enabled. Buttons are added in three
 * passes: the front common stickers, then the stickers of each group whose tool is available, then
 * the remaining common stickers. Each button gets its sticker name and thumbnail and is sized to
 * the thumbnail's shape. Common buttons are unlocked whenever they carry a ToolUnlockControl.
 * Group buttons take their group, and only the first numberForFree of each group are unlocked.
 * Finally the table, or else the grid, is repositioned and the scroll view is reset.
 */
using UnityEngine;

public class CreateStickerSwatch : MonoBehaviour 
{

    [System.Serializable]
    public class GroupStickers
    {
        public ColouringManager.ColourPaletteGroup group;
        public string[] stickers;
        public Texture[] thumbnails;
    }

    public GameObject baseStickerButton;
    public int numberForFree;
    public GroupStickers[] groupStickers;

    public string[] commonStickers;
    public Texture[] commonThumbnails;

    public string[] commonStickersFront;
    public Texture[] commonThumbnailsFront;

    void DestroyChildren()
    {
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        transform.DetachChildren();
    }

    void OnEnable() 
    {
        DestroyChildren();
        // With a UITable, buttons get a fixed height and a variable width. Otherwise they keep the
        // prefab's width and only their height changes.
        var table = GetComponent<UITable>();

        for (int i=0; i<commonStickersFront.Length; i++)
        {
            GameObject _newButton = NGUITools.AddChild(gameObject, baseStickerButton);
            _newButton.GetComponentInChildren<StickerButton>().SetupStickerButton (commonStickersFront[i]);
            var _newButtonTexture = _newButton.GetComponent<UITexture>();
            // commonThumbnailsFront is read at the same index, so it must be at least as long as
            // commonStickersFront. The same pairing holds for each group and for the common
            // arrays.
            _newButtonTexture.mainTexture = commonThumbnailsFront[i];
            if(table)
            {
                _newButtonTexture.height = 230;
                // Width follows the thumbnail's aspect ratio: a 400x200 thumbnail gives
                // 400/200*230 = 460.
                _newButtonTexture.width = (int)(((float)_newButtonTexture.mainTexture.width/(float)_newButtonTexture.mainTexture.height)*230);
            }
            else
            {
                // Height is scaled by the thumbnail's height over its width: a 100-high widget
                // with a 200x400 thumbnail becomes 200 high.
                int tempHeight = _newButtonTexture.height;
                float fRatio = (float)_newButtonTexture.mainTexture.height / (float)_newButtonTexture.mainTexture.width;
                _newButtonTexture.height = (int)(tempHeight * fRatio);
            }
            var shapeUnlock = _newButton.GetComponent<ToolUnlockControl>();
            // Common buttons are unlocked only if the prefab has a ToolUnlockControl. The group
            // pass below calls it without this check.
            if(shapeUnlock != null)
            {
                _newButton.GetComponent<ToolUnlockControl>().OverrideLock();
            }
            var toggle = _newButton.GetComponentInChildren<UIToggle>();
        }




        foreach (var stick in groupStickers)
        {
			
            if(TypedSingleton<ColouringManager>.Instance.CheckToolAvailable(stick.group)) 
            {
                for (int i=0; i<stick.stickers.Length; i++)
                {
                    GameObject _newButton = NGUITools.AddChild(gameObject, baseStickerButton);
                    _newButton.GetComponentInChildren<StickerButton>().SetupStickerButton (stick.stickers[i]);
                    var _newButtonTexture = _newButton.GetComponent<UITexture>();
                    _newButtonTexture.mainTexture = stick.thumbnails[i];
                    if(table)
                    {
                        _newButtonTexture.height = 230;
                        _newButtonTexture.width = (int)(((float)_newButtonTexture.mainTexture.width/(float)_newButtonTexture.mainTexture.height)*230);
                    }
                    else
                    {
                        int tempHeight = _newButtonTexture.height;
                        float fRatio = (float)_newButtonTexture.mainTexture.height / (float)_newButtonTexture.mainTexture.width;
                        _newButtonTexture.height = (int)(tempHeight * fRatio);
                    }
                    // The index restarts for each group, so each available group gets its own
                    // numberForFree unlocked stickers.
                    if(i<numberForFree) {
                        _newButton.GetComponent<ToolUnlockControl>().OverrideLock();
                    }
                    // SetGroup runs for every group button, whether it is unlocked or not.
                    _newButton.GetComponent<ToolUnlockControl>().SetGroup(stick.group);
                    var toggle = _newButton.GetComponentInChildren<UIToggle>();
                }
            }
        }

        for (int i=0; i<commonStickers.Length; i++)
        {
            GameObject _newButton = NGUITools.AddChild(gameObject, baseStickerButton);
            _newButton.GetComponentInChildren<StickerButton>().SetupStickerButton (commonStickers[i]);
            var _newButtonTexture = _newButton.GetComponent<UITexture>();
            _newButtonTexture.mainTexture = commonThumbnails[i];
            if(table)
            {
                _newButtonTexture.height = 230;
                _newButtonTexture.width = (int)(((float)_newButtonTexture.mainTexture.width/(float)_newButtonTexture.mainTexture.height)*230);
            }
            else
            {
                int tempHeight = _newButtonTexture.height;
                float fRatio = (float)_newButtonTexture.mainTexture.height / (float)_newButtonTexture.mainTexture.width;
                _newButtonTexture.height = (int)(tempHeight * fRatio);
            }
            var shapeUnlock = _newButton.GetComponent<ToolUnlockControl>();
            if(shapeUnlock != null)
            {
                _newButton.GetComponent<ToolUnlockControl>().OverrideLock();
            }
            var toggle = _newButton.GetComponentInChildren<UIToggle>();
        }

        // A table takes precedence over a grid. With neither component, only the scroll view is
        // reset.
        if(table)
        {
            table.Reposition();
        }
        else if(GetComponent<UIGrid>())
        {
            GetComponent<UIGrid>().Reposition();
        }
        transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
