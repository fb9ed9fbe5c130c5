/*
 * On click, loads the asset bundle named by the lowercased category and waits for it to finish. It
 * then gives the panel its unlocks and category, and plays that category's music.
 */
using UnityEngine;
using System.Collections;

public class CategorySelection : MonoBehaviour {
	public ColouringManager.ColourPaletteGroup category;
	public LineArtPanelSetup panelSetup;
	public StoreIAPManager.IAP[] validUnlocks;
	
	void OnClick(){
		StartCoroutine(LoadPropertyBundle());
	}
	
	IEnumerator LoadPropertyBundle(){
		string bundleName = category.ToString().ToLower();
		yield return ColouringManager.Instance.StartCoroutine(ColouringManager.Instance.LoadAssetBundle(bundleName));
		
		panelSetup.validUnlocks = validUnlocks;
		panelSetup.SetCategoryGroup(category);
		
		MusicManager.Instance.PlayMusic(category);
	}
}
