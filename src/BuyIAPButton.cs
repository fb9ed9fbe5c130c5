using UnityEngine;

public class BuyIAPButton : MonoBehaviour {
	public StoreIAPManager.IAP iap;
	public StoreIAPManager.IAP[] parentIAPs;
	public UILabel priceLabel;
	public UISprite checkmark;
	
	private bool isPurchased;

	public bool needsRefresh = true;

	void OnEnable(){
		needsRefresh = true;
	}
	
	void Update(){
		if(needsRefresh){ //Once when storefront is switched to
			UpdateStatus();
			needsRefresh = false;
		}
	}
	
	public bool GetIsPurchased{
		get{
			return isPurchased;
		}
	}
	
	/// <summary>
	/// Owning the pack or any of parentIAPs counts as purchased: the button's own sprite or texture
	/// dims to half alpha and the checkmark shows. The price label is set either way.
	/// </summary>
	private void UpdateStatus(){
		//Check if this object is purchased, or it's parent objects. If either of those are purchased, we consider it as purchased and disable them
		bool checkPurchase = false;
		if(StoreIAPManager.Instance.isPurchased(iap)){
			checkPurchase = true;
		}
		
		foreach(StoreIAPManager.IAP iapCheck in parentIAPs){
			if(StoreIAPManager.Instance.isPurchased(iapCheck)){
				checkPurchase = true;
			}
		}
		
		if(checkPurchase){
			isPurchased = true;
		}else{
			isPurchased = false;
		}
		
		priceLabel.text = StoreIAPManager.Instance.GetItemPrice(iap);
		
		if(isPurchased){
			if(GetComponent<UISprite>()!=null){
				GetComponent<UISprite>().alpha = 0.5f;
			}else if(GetComponent<UITexture>() != null){
				GetComponent<UITexture>().alpha = 0.5f;
			}
			checkmark.alpha = 1.0f;
		}else{
			if(GetComponent<UISprite>()!=null){
				GetComponent<UISprite>().alpha = 1.0f;
			}else if(GetComponent<UITexture>() != null){
				GetComponent<UITexture>().alpha = 1.0f;
			}
			checkmark.alpha = 0;
		}
	}
	
	/// <summary>
	/// Does nothing offline or once owned, so an owned button never starts another purchase.
	/// </summary>
	void OnClick(){
		if(ShowWebsiteOnClick.isNetworkAvailable() == false){ //No internet connection, store is inaccessible
			return;
		}
		
		if(isPurchased==false){ //Not purchased yet
			StoreIAPManager.Instance.InitiatatePurchase(iap);
		}
	}
}
