/*
 * Each time the panel is enabled, the old buttons are cleared from the grid and new ones are made
 * from the categories entry that matches the palette group of the picture FingerPainting is
 * showing. The grid is then laid out again, so the swatch always shows the current picture's
 * backgrounds.
 */
using UnityEngine;

/// <summary>
/// Builds a SetBackgroundButton for each background of the current picture's group. The button's
/// index is the one FingerPainting restores for that group.
/// </summary>
public class CreateBackgroundSwatch : MonoBehaviour
{
    [System.Serializable]
    public class CategoryBackgrounds
    {
        public ColouringManager.ColourPaletteGroup category;
        public string[] backgroundTextures;
    }

    public CategoryBackgrounds[] categories;
    public GameObject setBackgroundButtonPrefab;

    void OnEnable()
    {
        var grid = GetComponent<UIGrid>();
        // Destroy only takes effect at the end of the frame, so each old button is taken out of
        // the grid first and the Reposition below does not count it.
        foreach (Transform child in transform) {
            grid.RemoveChild(child);
            Destroy(child.gameObject);
        }
        // ColouringManager.Instance and FingerPainting.instance must already exist when this panel
        // is enabled.
        ColouringManager.ColourPaletteGroup group = ColouringManager.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup;
        foreach (var cat in categories)
        {
            // If no entry matches, the grid ends up empty. If two entries share a category, both
            // sets of buttons are added and each set's indices start again at 0.
            if (cat.category == group)
            {
                for (int i = 0; i < cat.backgroundTextures.Length; i++)
                {
                    GameObject _newButton = NGUITools.AddChild(gameObject, setBackgroundButtonPrefab);
                    SetBackgroundButton button = _newButton.GetComponent<SetBackgroundButton>();
                    button.background = cat.backgroundTextures[i];
                    // The index is the position in this entry's array. For example, the third
                    // texture gets 2.
                    button.backgroundIndex = i;
                }
            }
        }
        grid.Reposition();
    }
}
