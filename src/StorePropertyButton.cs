/*
 * When scrolling stops on this property, restyles the overlay and label, halves the overlay's
 * alpha if the item is owned, and shows the group's sub-items.
 */
using UnityEngine;

public class StorePropertyButton : MonoBehaviour 
{

	public UITexture itemsOverlay; 
	public UILabel label;
	public ColouringManager.ColourPaletteGroup group;
	public Color overlayColour;
	public string labelTitle;
	
	public SubItemsPurchaseManager itemManager;

	public void ScrollDragStop()
	{
		itemsOverlay.color = overlayColour;
		label.text = labelTitle;
		
		if(GetComponent<BuyIAPButton>().GetIsPurchased)
		{
			itemsOverlay.alpha = 0.5f;
		}
		
		itemManager.UpdateProperty(group);
	}
	
}
