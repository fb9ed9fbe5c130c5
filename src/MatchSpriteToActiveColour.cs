using UnityEngine;

/// <summary>
/// Matches a UISprite or UITexture's colour to the FingerPainting.instance.currentActiveColour.
/// Required for buttons like the Paint Brush to match the brush colour.
/// </summary>
public class MatchSpriteToActiveColour : MonoBehaviour 
{
	private void OnEnable()
	{
		// Colour is applied right away, since it may have changed while this was disabled.
		FingerPainting.NewColour += HandleNewColour;
		SetTextureColour();
	}

	void HandleNewColour ()
	{
		SetTextureColour();
	}
	
	private void OnDisable()
	{
		// Unsubscribing stops disabled objects from reacting to colour changes.
		FingerPainting.NewColour -= HandleNewColour;
	}

	void  SetTextureColour()
	{
		UITexture texture = GetComponent<UITexture>();
		// A UITexture and a UISprite on the same object are both tinted.
		if (texture)
		{
			texture.color = FingerPainting.instance.currentActiveColour;
		}

		UISprite sprite = GetComponent<UISprite>();
		if (sprite)
		{
			sprite.color  = FingerPainting.instance.currentActiveColour;
		}
	}
}
