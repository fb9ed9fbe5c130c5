/*
 * Adds its object to the sticker manager's list on Start and resorts; on destroy removes every
 * entry equal to it.
 */
using UnityEngine;

public class GeoStickerCS : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GeometryStickerManagerCS.Instance.allActiveStickers.Add(gameObject);
        GeometryStickerManagerCS.Instance.ResortStickers();
	}
	
	void OnDestroy()
	{
        GeometryStickerManagerCS.Instance.allActiveStickers.RemoveAll(g => g == gameObject);
	}
}
