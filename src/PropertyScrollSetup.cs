/*
 * Singleton, set in Awake, that scrolls an NGUI property list to the button for a palette group
 * and, if asked, on to the deluxe tool button.
 */
using UnityEngine;

public class PropertyScrollSetup : MonoBehaviour
{
	public static PropertyScrollSetup Instance;
	public Transform[] buttons;
	public Transform deluxeToolButton;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void AutoCenterOnProperty( ColouringManager.ColourPaletteGroup activeProperty, bool isDeluxeTool )
	{
		if ( activeProperty != ColouringManager.ColourPaletteGroup.Blank )
		{
			// Buttons are indexed by the enum's integer value, so the array order must match
			// ColourPaletteGroup.
			deluxeToolButton.name = buttons[ (int)activeProperty ].name + "_zzDeluxe";

			//Position the button
			GetComponentInChildren<UIGrid>().Reposition();

			//Center on the button
			GetComponentInChildren<UICenterOnChild>().CenterOn( buttons[ (int)activeProperty ] );
		}
		
		// Make sure the deluxe tool ends up focused
		if ( isDeluxeTool )
		{
			GetComponentInChildren<UICenterOnChild>().CenterOn ( deluxeToolButton );
		}
	}
}
