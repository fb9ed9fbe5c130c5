/*
 * When this object is disabled, deactivates the object of each listed panel and skips null
 * entries.
 */
using UnityEngine;

public class DisableDependentPanelsWhenDisabled : MonoBehaviour {

	public UIPanel[] dependentPanels;
	void OnDisable() {
		foreach(UIPanel panel in dependentPanels) {
			if(panel != null) {
				panel.gameObject.SetActive(false);
			}
		}
	}
}
