/*
 * On click, sets the painting's brush colour from this button, using the tinted child sprite's
 * colour or untintedColour, then moves the swatch's current-colour indicator to this button.
 * SetNewColour gets false as its second argument when the painting's current colour is not the
 * primary one. SetTintColour stores a new base tint and applies it to the same child sprite.
 */
using UnityEngine;

public class PencilButtonSetBrushColour : MonoBehaviour {

	private const string tintSpriteName = "TintedPencilSprite";
	
	public bool tintSprite = true;
	public bool moveOnActivate = true;
	public Color32 untintedColour = Color.white;
	public bool isCustomColour = false;
	public CreateColourSwatch swatch;
	public Color baseTintColor;
	private bool isInitialUpdate;
	
	void OnClick()
	{
		Color32 col = untintedColour;
		
		if (tintSprite)
		{
			// The child is found by name, so it must be named TintedPencilSprite.
			Transform tintTrans = transform.Find(tintSpriteName);
			UISprite tintedSprite = tintTrans.GetComponent<UISprite>();
			col = tintedSprite.color;
		}
		
		
		if (FingerPainting.instance.isCurrentColourPrimary)
		{
			FingerPainting.instance.SetNewColour(col);
		}
		else
		{
			FingerPainting.instance.SetNewColour(col, false);
		}
		
		swatch.SetCurrentColour(transform);	// Move current colour indicator and clone onto new button
	}
	
	public void SetTintColour(Color newColour)
	{
		baseTintColor = newColour;

		// Same lookup by name as OnClick, so both read and write the one sprite.
		Transform tintTrans = transform.Find(tintSpriteName);
		UISprite tintedSprite = tintTrans.GetComponent<UISprite>();
		tintedSprite.color = newColour;
	}
	
	// Use this for initialization
	void OnEnable () 
	{
		isInitialUpdate = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isInitialUpdate)
		{
			isInitialUpdate = false;
			
		}
	}
}
