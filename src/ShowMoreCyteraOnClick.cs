/*
 * Logs an ad action each time the object is enabled; on Android a click asks for confirmation and,
 * on "Yes", starts another Android activity through JNI from the current Unity activity.
 */
using UnityEngine;

public class ShowMoreCyteraOnClick : MonoBehaviour
{
	void OnEnable()
	{
		Analytics.ELVOFENAnalyticsAdAction("More_Cytera");
	}

	void OnClick()
	{
		Debug.Log("Launching more cytera");
		
		if(Application.platform == RuntimePlatform.Android) 
		{
			
			EtceteraAndroid.showAlert("Confirm", "Would you like to leave the app?", "Yes", "No");
			// The handler is added after the alert is shown and removes itself on the first button
			// press, whichever button it is.
			EtceteraAndroidManager.alertButtonClickedEvent += alertViewClickedButton;
			
		}
	}
	
	public void alertViewClickedButton( string buttonTitle )
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertViewClickedButton;
		
		
		if(buttonTitle.Equals("Yes"))
		{	
			
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
		    	AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	        	AndroidJavaObject intent = new AndroidJavaObject(
			                    "android.content.Intent",
			                    currentActivity, new AndroidJavaClass(
		                        "com.mobilenetwork.referralstore.DMNReferralStoreActivity"));
			 
			    int FLAG_ACTIVITY_NO_ANIMATION = 0x10000;
			    intent.Call<AndroidJavaObject>("addFlags", FLAG_ACTIVITY_NO_ANIMATION);
			     
			    // The extra passes the current activity's class name under the key
			    // unityplayer.Activity.
			    intent.Call<AndroidJavaObject>("putExtra", "unityplayer.Activity",
				   currentActivity.Call<AndroidJavaObject>("getClass").Call<string>("getName"));
			     
			   currentActivity.Call("startActivity", intent);
			     
			   // A Java exception left by startActivity is logged, described and cleared so it
			   // does not stay pending in JNI.
			   if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   {
			    	 Debug.LogError("Exception occurred while attempting to start DownloaderActivity - is the AndroidManifest.xml incorrect?");
			       AndroidJNI.ExceptionDescribe();
			       AndroidJNI.ExceptionClear();
			 	}
		   }

		}
	}
}
