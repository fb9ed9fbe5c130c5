/*
 * Clicking loads the "blank" asset bundle through the colouring manager, then passes each
 * Blank-group picture id to the painting panel and hides the portfolio panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectBlankCanvas : MonoBehaviour {
	public LoadPaintingPanel paintingPanel;
	public GameObject lineartSelectionPanel;
	public GameObject portfolioPanel;

	void OnClick()
	{
		StartCoroutine(LoadPropertyBundle());
	}

	private IEnumerator LoadPropertyBundle()
	{
		string bundleName = "blank";
		// Waiting on the manager's coroutine keeps the scan below from reading the dictionary
		// before the bundle has loaded.
		yield return ColouringManager.Instance.StartCoroutine(ColouringManager.Instance.LoadAssetBundle(bundleName));

		foreach (ColouringManager.PictureId id in ColouringManager.Instance.GetCurrentColouringInfoDictionary().Keys)
		{
			if (ColouringManager.Instance.GetColouringInfo(id).paletteGroup == ColouringManager.ColourPaletteGroup.Blank)
			{
				paintingPanel.SetPictureId(id, null, null, null);
			}
		}

		portfolioPanel.SetActive(false);
	}
}
