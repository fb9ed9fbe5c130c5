/*
 * Fills an NGUI grid with colour pencil buttons each time it is enabled, and destroys them when it
 * is disabled. OnEnable adds the picture's palette, then the base palette, then one add button and
 * one remove button. NewColour creates each pencil and can also append a custom colour later.
 * SetCurrentColour records the chosen button and enables the remove button only for custom
 * colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateColourSwatch : MonoBehaviour {
    public GameObject parentPanel;
    public GameObject baseColourButton;
    public GameObject addColourButton;
    public GameObject removeColourButton;
    /// <summary>
    /// Set in OnEnable and used by SetCurrentColour, so no colour can be selected before this
    /// swatch has been enabled.
    /// </summary>
    GameObject removeColourClone;

    public Transform currentSelectedColour;

    void OnEnable() //Restore Colour Pencils
    {
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        // Destroy is deferred to the end of the frame, so detaching takes the old buttons out of
        // the grid before the new ones are laid out.
        transform.DetachChildren();
		// The index is the picture's group plus one, because index 0 holds the base palette added
		// below.
		ColouringManager.ColourPalette theCPalette = TypedSingleton<ColouringManager>.Instance.palettes[(int)TypedSingleton<ColouringManager>.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup + 1];
        foreach (Color colour in theCPalette.colours) 
        {
            NewColour(colour);
        }

        ColouringManager.ColourPalette cBasePalette = TypedSingleton<ColouringManager>.Instance.palettes[0];
        foreach (Color colour in cBasePalette.colours)
        {
            NewColour(colour);
        }

        NGUITools.AddChild(gameObject, addColourButton);
        GetComponent<UIGrid>().Reposition();
        removeColourClone = NGUITools.AddChild(gameObject, removeColourButton);
        GetComponent<UIGrid>().Reposition();
        StartCoroutine("ResetScrollView");
    }
    IEnumerator ResetScrollView() {
        yield return null;
        transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
    void OnDisable() {
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
    }

    public void NewColour(Color colour, bool isCustomColour = false) {
        var _button = NGUITools.AddChild(gameObject, baseColourButton);
        Color _c = colour;
        // The sprite keeps the colour's own alpha while the stored pencil colour is opaque:
        // (1,0,0,0.5) shows at half alpha but stores (1,0,0,1).
        _c.a = 1;
        _button.GetComponent<UISprite>().color = colour;
        _button.GetComponentInChildren<PencilButtonSetBrushColour>().untintedColour = _c;
        _button.GetComponentInChildren<PencilButtonSetBrushColour>().isCustomColour = isCustomColour;
        GetComponent<UIGrid>().Reposition();
    }

    public void SetCurrentColour(Transform button)
    {
        currentSelectedColour = button;
        bool _isCustomColour = button.GetComponentInChildren<PencilButtonSetBrushColour>().isCustomColour;
        removeColourClone.GetComponent<UIButton>().isEnabled = _isCustomColour;
    }

    public void RemoveCurrentColour()
    {
        if(currentSelectedColour && currentSelectedColour.GetComponent<PencilButtonSetBrushColour>().isCustomColour)
        {
            Destroy(currentSelectedColour.gameObject);
            // The grid is flagged rather than repositioned at once, so it lays out on a later
            // update, after the deferred Destroy has run.
            GetComponent<UIGrid>().repositionNow = true;
        }
    }

}
