/*
 * Rebuilds the pattern brush buttons each time it is enabled. Old children are destroyed first.
 * Each group whose tool is available then gets one button per pattern name, with its thumbnail and
 * lock group. The first numberForFree buttons of that group also have their lock overridden, and
 * the grid and scroll view are reset at the end.
 */
using UnityEngine;

public class CreatePatternSwatch : MonoBehaviour {
    [System.Serializable]
    public class GroupPatterns
    {
        public ColouringManager.ColourPaletteGroup group;
        public Texture[] thumbnail;
        public string[] patternNames;
    }

    public GameObject basePatternButton;
    public int numberForFree;
    public GroupPatterns[] groupPatterns;

    void DestroyChildren()
    {
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        // Detaching right away keeps the children whose destroy is still pending out of the
        // rebuilt grid.
        transform.DetachChildren();
    }

    void OnEnable() {
        DestroyChildren();
        foreach (var pat in groupPatterns)
        {
            if(TypedSingleton<ColouringManager>.Instance.CheckToolAvailable(pat.group))
            { 
                for (int i=0; i<pat.patternNames.Length; i++)
                {
                    GameObject _newButton = NGUITools.AddChild(gameObject, basePatternButton);
                    var brushButton = _newButton.GetComponentInChildren<ButtonSetBrushSize>();
                    brushButton.Brush.patternName = pat.patternNames[i];
                    var toggle = _newButton.GetComponentInChildren<UIToggle>();
                    _newButton.GetComponent<UITexture>().mainTexture = pat.thumbnail[i];
                    // The index restarts for each group, so each available group gets its own
                    // numberForFree free patterns.
                    if(i<numberForFree)
                    {
                        _newButton.GetComponent<ToolUnlockControl>().OverrideLock();
                    }
                    _newButton.GetComponent<ToolUnlockControl>().SetGroup(pat.group);
                }
            }
        }
        GetComponent<UIGrid>().Reposition();
        transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
