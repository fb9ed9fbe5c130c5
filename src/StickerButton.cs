/*
 * On click, passes its stored prefab name to the sticker manager singleton and places a sticker at
 * a random point within 10 units of (0, 0, 1).
 */
using UnityEngine;

public class StickerButton : MonoBehaviour {

	private Texture stickerTexture;

	public string spritePrefab;

	public void SetupStickerButton (string sprite)
	{
		spritePrefab = sprite;
	}

	void OnClick()
	{
		if(spritePrefab != string.Empty)
		{
			GeometryStickerManagerCS.Instance.currentSpritePrefab = spritePrefab;

			Vector3 pos = new Vector3(0f, 0f, 1f);
			// The offset only changes x and y, so z stays at 1.
			Vector2 circle = 10 * Random.insideUnitCircle;
			Vector3 newPos = pos + new Vector3(circle.x, circle.y, 0f);
			
			GeometryStickerManagerCS.Instance.PlaceSticker(newPos);
		}
	}
}
