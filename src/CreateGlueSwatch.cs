/*
 * Builds glue brush buttons when enabled and destroys them when disabled. Each category whose tool
 * is available gets one button per texture, and the common textures follow. Every texture is set
 * both as the button image and as the first brush texture. Only the first numberForFree common
 * buttons have their lock overridden.
 */
using UnityEngine;

public class CreateGlueSwatch : MonoBehaviour 
{
    [System.Serializable]
    public class CategoryGlue
    {
        public ColouringManager.ColourPaletteGroup category;
        public Texture[] glueTextures;
    }
    public CategoryGlue[] categories;
    public int numberForFree;

    public GameObject setGlueButtonPrefab;

    public Texture[] commonTextures;

    void DestroyChildren()
    {
        var grid = GetComponent<UIGrid>();
        foreach (Transform child in transform) {
            // Taking the child out of the grid first keeps the grid from laying out buttons whose
            // Destroy is still pending.
            grid.RemoveChild(child);
            Destroy(child.gameObject);
        }
    }

    void OnDisable() 
    {
        DestroyChildren();
    }

    void OnEnable() 
    {
        foreach (var cat in categories)
        {
            if(TypedSingleton<ColouringManager>.Instance.CheckToolAvailable(cat.category))
            { 
                for (int i=0; i<cat.glueTextures.Length; i++)
                {
                    GameObject _newButton = NGUITools.AddChild(gameObject, setGlueButtonPrefab);
                    _newButton.GetComponentInChildren<ButtonSetBrushSize>().Brush.brushTextures[0] = cat.glueTextures[i];
                    _newButton.GetComponent<UITexture>().mainTexture = cat.glueTextures[i];
					
                }
            }
        }

        for (int i=0; i<commonTextures.Length; i++)
        {
            GameObject _newButton = NGUITools.AddChild(gameObject, setGlueButtonPrefab);
            _newButton.GetComponentInChildren<ButtonSetBrushSize>().Brush.brushTextures[0] = commonTextures[i];
            _newButton.GetComponent<UITexture>().mainTexture = commonTextures[i];
            // With numberForFree at 2, common buttons 0 and 1 are unlocked and the later ones keep
            // their lock.
            if(i<numberForFree){
                _newButton.GetComponent<ToolUnlockControl>().OverrideLock ();
            }
        }

        GetComponent<UIGrid>().Reposition();
        transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

}
