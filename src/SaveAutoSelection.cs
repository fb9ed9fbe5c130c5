/*
 * On click, finds the index of this button's panel among its siblings and passes it to
 * SecondaryPanelManager as the auto-selection index.
 */
using UnityEngine;

public class SaveAutoSelection : MonoBehaviour 
{
	public bool isSubChild;
	
	void OnClick () 
	{
		//Determine the index of this button
		if( !isSubChild )
		{
			Transform[] allPanels = new Transform[transform.parent.childCount];
			for(int i = 0; i < allPanels.Length; i++)
			{
				allPanels[i] = transform.parent.GetChild(i);
			}
		
			int bottomListIndex = System.Array.IndexOf( allPanels, transform);
		
			SecondaryPanelManager.Instance.SetAutoSelectionIndex( bottomListIndex );
		}
		else
		{
			// For a sub-child, the panel is the parent, so the index is taken one level higher.
			Transform[] allPanels = new Transform[transform.parent.parent.childCount];
			for(int i = 0; i < allPanels.Length; i++)
			{
				allPanels[i] = transform.parent.parent.GetChild(i);
			}
		
			int bottomListIndex = System.Array.IndexOf( allPanels, transform.parent);
		
			SecondaryPanelManager.Instance.SetAutoSelectionIndex( bottomListIndex );
		}
		
		
	}
}
