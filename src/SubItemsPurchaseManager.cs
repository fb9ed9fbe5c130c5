/*
 * Fills the store's sub-item buy buttons for the chosen property group. The Blank group shows the
 * tools grid instead. Any other group shows the properties grid and copies that group's IAP list
 * onto the buttons.
 */
using UnityEngine;

public class SubItemsPurchaseManager : MonoBehaviour 
{

	[System.Serializable]
	public class SubItems
	{	
		public ColouringManager.ColourPaletteGroup group;
		
		public StoreIAPManager.IAP[] iaps;
		public StoreIAPManager.IAP[] parentIAPs;
	}
	
	ColouringManager.ColourPaletteGroup property;
	
	public BuyIAPButton[] iapButtons;
	public GameObject propertiesGrid;
	public GameObject toolsGrid;
	
	public void UpdateProperty(ColouringManager.ColourPaletteGroup newGroup)
	{
		property = newGroup;

		if(property == ColouringManager.ColourPaletteGroup.Blank)
		{
			propertiesGrid.SetActive(false);
			toolsGrid.SetActive(true);
			GetComponent<UIScrollView>().ResetPosition();

		}
		else
		{
			propertiesGrid.SetActive(true);
			toolsGrid.SetActive(false);
			GetComponent<UIScrollView>().ResetPosition();
			
			foreach(SubItems i in subItems)
			{
				if(i.group == property)
				{
					for (int j = 0; j < iapButtons.Length; j++)
					{
						// Button j takes the group's iaps[j], so each group's iaps array must be
						// at least as long as iapButtons.
						iapButtons[j].iap = i.iaps[j];
						iapButtons[j].parentIAPs = i.parentIAPs;
						iapButtons[j].needsRefresh = true;
					}
				}
			}
		}
		

	}
		
	public SubItems[] subItems;
}
