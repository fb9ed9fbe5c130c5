/*
 * Shows the primary or secondary brush colour as a swatch every frame. On click it tells
 * FingerPainting which of the two colours is being edited.
 */
using UnityEngine;

public class CurrentColourDisplay : MonoBehaviour {

    UISprite sprite;
    ButtonSetBrushSize brushSizeButton;
    public bool isPrimaryColour = true;

    Color disabledColour = new Color(26/255f, 193/255f, 185/255f);

    void Start()
    {
        sprite = GetComponent<UISprite>();
    }
    void Update()
    {
	
        if(isPrimaryColour)
        {
            sprite.color = FingerPainting.instance.currentActiveColour;
        }
        else
        {
            // The secondary swatch mirrors the primary colour unless the active brush is
            // multi-colour.
            if (FingerPainting.instance.currentActiveBrush.isMultiColour) {
                sprite.color = FingerPainting.instance.currentActiveSecondaryColour;
            } else {
                sprite.color = FingerPainting.instance.currentActiveColour;
            }

        }

        // When the painting uses no colour, the swatch shows a fixed colour and its collider is
        // turned off, so OnClick cannot fire.
        if (!FingerPainting.instance.usesColour) {
            sprite.color = disabledColour;
            GetComponent<Collider>().enabled = false;
        } else {
            GetComponent<Collider>().enabled = true;
        }
    }
    void OnClick()
    {
        if(isPrimaryColour)
        {
            FingerPainting.instance.isCurrentColourPrimary = true;
        }
        else
        {
            // Clicking the secondary swatch selects the primary colour again when the brush is
            // single-colour.
            if (FingerPainting.instance.currentActiveBrush.isMultiColour) {
                FingerPainting.instance.isCurrentColourPrimary = false;
            } else {
                FingerPainting.instance.isCurrentColourPrimary = true;
            }
        }

    }
}
