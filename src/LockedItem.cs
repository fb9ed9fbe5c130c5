using UnityEngine;

/// <summary>
/// Notifies the store when a locked item is selected.
/// </summary>
public class LockedItem : MonoBehaviour
{
    public bool isDeluxeTool = false;
    public string context;

    private void OnClick()
    {
        // Uses the group of the picture open in FingerPainting, so the store offer matches the
        // current page.
        StoreIAPManager.Instance.LockedItemSelected(TypedSingleton<ColouringManager>.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup, isDeluxeTool, context);
    }
}
