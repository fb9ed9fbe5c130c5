/*
 * Chooses which of three buy-all offers to show by checking ownership of a base buy-all item,
 * buyAll6 and the major packs, then activates exactly one offer object and hides the other two.
 */
using UnityEngine;

public class BuyAllSwitcher : MonoBehaviour {
		private StoreIAPManager.IAP originalBuyAll;
		public StoreIAPManager.IAP[] majorPacks;

		public GameObject buyAllFull;
		public GameObject buyAllSupplement;
		public GameObject buyAllCompletion;

	public bool initialized = false;
	
	// Update is called once per frame
	void Update () {
		// Runs only on the first frame where the store manager instance exists; setting
		// initialized afterwards stops the check from repeating.
		if(initialized==false && StoreIAPManager.Instance){
			bool habaAndCompletionBought = false;
			// Owning any one listed pack sets the flag; an empty array leaves it false.
			foreach(StoreIAPManager.IAP pack in majorPacks){
				if(StoreIAPManager.Instance.isPurchased(pack)){
					habaAndCompletionBought = true;
				}
			}
			
			
			// The supplement offer takes priority over completion; once buyAll6 is owned, both
			// conditions fail and the full offer shows.
			if(StoreIAPManager.Instance.isPurchased(originalBuyAll)==true && StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.buyAll6)==false){
				//Display supp buy all
				buyAllSupplement.SetActive(true);
				buyAllFull.SetActive(false);
				buyAllCompletion.SetActive(false);
			}else if(habaAndCompletionBought==true && StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.buyAll6)==false){
				buyAllCompletion.SetActive(true);
				buyAllFull.SetActive(false);
				buyAllSupplement.SetActive(false);
			}else{
				buyAllFull.SetActive(true);
				buyAllSupplement.SetActive(false);
				buyAllCompletion.SetActive(false);
			}
			
			initialized = true;
		}
	}
}
