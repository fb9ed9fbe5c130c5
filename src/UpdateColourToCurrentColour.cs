using UnityEngine;

public class UpdateColourToCurrentColour : MonoBehaviour
{
	UISprite sprite;

	// Use this for initialization
	void Start ()
	{
		sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		sprite.color = FingerPainting.instance.currentActiveColour;

		// The colour is reapplied every frame, and white is always shown as black.
		if (sprite.color == Color.white)
		{
			sprite.color = Color.black;
		}
	}
}
