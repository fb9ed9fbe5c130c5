/*
 * Clicking opens the configured address when the network is reachable: at once on iPhone, after a
 * Yes/No alert on Android, and only a log line elsewhere.
 */
using UnityEngine;

public class ShowWebsiteOnClick : MonoBehaviour
{
	public string httpAddress;

	public static bool isNetworkAvailable()
	{
		// With no connection it shows an alert and returns false, so the click does nothing more.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("Internet not available", "Please connect to the internet to access this feature", "OK");
			return false;
		}
		
		return true;
	}

	void OnClick()
	{
		if (isNetworkAvailable())
		{
			// On iPhone the page opens at once, with no confirmation.
			if(Application.platform == RuntimePlatform.IPhonePlayer) 
			{
				//When returning from a website, there is no music playing. Here we kick start
				AudioSource music = (GameObject.Find("/Music").GetComponent<AudioSource>());
				// The music is muted around the OpenURL call and its earlier volume put back
				// afterwards.
				float curVolume = music.volume;
				music.volume = 0.0f;
				Application.OpenURL(httpAddress);
				music.volume = curVolume;
			}
			else if(Application.platform == RuntimePlatform.Android) 
			{
				EtceteraAndroid.showAlert("Confirm", "Would you like to leave the app?", "Yes", "No");
				EtceteraAndroidManager.alertButtonClickedEvent += alertViewClickedButton;
				
			}
			else
			{
				Debug.Log("showed crosssell");
			}
		}
	}
	
	public void alertViewClickedButton( string buttonTitle )
	{
		// The handler unsubscribes on the first answer; only "Yes" opens the page.
		EtceteraAndroidManager.alertButtonClickedEvent -= alertViewClickedButton;
	
	
		if(buttonTitle.Equals("Yes"))
		{	
			Application.OpenURL(httpAddress);
			
		}
	}
}
