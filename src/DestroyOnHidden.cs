/*
 * Unless onAndroid is set, hides this object at start and re-lays out the parent grid.
 */
using UnityEngine;

public class DestroyOnHidden : MonoBehaviour {

	public StoreIAPManager.IAP iap;
	public bool onAndroid;
	// Use this for initialization
	void Start () {
		if (!onAndroid) {
			gameObject.SetActive(false);
			transform.parent.GetComponent<UIGrid>().Reposition();
		}
	}
}
