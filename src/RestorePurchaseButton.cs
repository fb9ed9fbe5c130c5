/*
 * Removes itself on Android; on click, restores purchases only when a network is available.
 */
using UnityEngine;

public class RestorePurchaseButton : MonoBehaviour 
{
	void Awake()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			Destroy(gameObject);
		}
	}
	
	void OnClick()
	{
		if(!ShowWebsiteOnClick.isNetworkAvailable())
		{
			return;
		}

		StoreIAPManager.Instance.RestorePurchases();
	}
}
