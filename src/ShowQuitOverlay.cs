/*
 * Pressing Escape at the main menu shows an exit confirmation on Android and quits on "Yes"; other
 * platforms only log the attempt.
 */
using UnityEngine;

public class ShowQuitOverlay : MonoBehaviour
{
	public DrawerSelection drawerSelection;

	private bool displaying = false;
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && drawerSelection.AtMainMenu())
		{
			if(Application.platform == RuntimePlatform.Android) 
			{
				EtceteraAndroid.showAlert("Confirm", "Would you like to exit this app?", "Yes", "No");
				EtceteraAndroidManager.alertButtonClickedEvent += alertViewClickedButton;

			}
			else
			{
				Debug.Log("attempted to quit");
			}
		}
	}
	
	/// <summary>
	/// The handler removes itself on the first answer, so each alert leads to at most one quit
	/// check.
	/// </summary>
	public static void alertViewClickedButton( string buttonTitle )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertViewClickedButton;
		
		
		if(buttonTitle.Equals("Yes"))
		{	
			
			Application.Quit();
			
		}
	}
}
