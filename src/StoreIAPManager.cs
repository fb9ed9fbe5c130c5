/*
 * Store controller reached through the static Instance. It slides the store panel in and out,
 * decides which items count as owned, and runs the purchase flow. InitiatatePurchase records the
 * item and shows the age gate. PurchaseItem then buys that item through UnityIAPManager, and
 * onPurchased records the result, reports analytics and flags the buy buttons for refresh. Every
 * product id is read from StoreInventory.inventory, indexed by the IAP value.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreIAPManager : MonoBehaviour 
{
	public delegate void StoreClosedHandler();
	public static event StoreClosedHandler StoreClosed;
	
	/// <summary>
	/// Raises the static StoreClosed event; the null check skips it when nothing is subscribed.
	/// </summary>
	protected virtual void OnStoreClosed()
	{
		if (StoreClosed != null)
		{
			StoreClosed();
		}
	}
	
	/// <summary>
	/// Each value is also an index into StoreInventory.inventory and analyticStrings, so new
	/// entries must keep all three in the same order.
	/// </summary>
	public enum IAP{
		buyAll, 
		deluxeToolPack, 
		frozenStickers, 
		frozenPages, 
		frozenPatterns, 
		frozenMagicBrushes, 
		frozenBackgrounds, 
		frozenShapes, 
		frozenAll, 
		
		carsStickers, 
		carsPages, 
		carsPatterns, 
		carsMagicBrushes, 
		carsBackgrounds, 
		carsMessages, 
		frozenMessages,
		carsShapes,
		carsAll, 
		
		petsStickers, 
		petsPages, 
		petsPatterns, 
		petsMagicBrushes, 
		petsBackgrounds, 
		petsMessages, 
		petsShapes,
		petsAll,
		
		bh6Stickers,
		bh6Pages,
		bh6Patterns,
		bh6MagicBrushes,
		bh6Backgrounds,
		bh6Messages,
		bh6Shapes,
		bh6All,
		
		glitterPack,
		gluePack,
		kaleidescopePack,
		waterColourPack,
		
		buyAll6,
		buy2New,
		
		cinderellaStickers,
		cinderellaPages,
		cinderellaPatterns,
		cinderellaMagicBrushes,
		cinderellaBackgrounds,
		cinderellaMessages,
		cinderellaShapes,
		cinderellaAll,
		
		princessStickers,
		princessPages,
		princessPatterns,
		princessMagicBrushes,
		princessBackgrounds,
		princessMessages,
		princessShapes,
		princessAll,
		
		completionPack,
		
		cruiselinePack01,
		cruiselinePack02
	}

	public static StoreIAPManager Instance;
	IAP activeIAP;

	public GameObject storePanel;
	public GameObject ageGatePanel;
	private string storeAccessContext = string.Empty;
	
	/// <summary>
	/// Readable product labels for analytics, in the same order as IAP. onPurchased walks this
	/// array and reads the inventory slot with the same index.
	/// </summary>
	private string[] analyticStrings = new string[] {
		"Buy All",
		"Deluxe Tool Pack",
		"Frozen Stickers",
		"Frozen Pages",
		"Frozen Patterns",
		"Frozen Magic Brushes",
		"Frozen Backgrounds",
		"Frozen Shapes",
		"Frozen All",
		
		"Cars Stickers",
		"Cars Pages",
		"Cars Patterns",
		"Cars Magic Brushes",
		"Cars Backgrounds",
		"Cars Messages",
		"Frozen Messages",
		"Cars Shapes",
		"Cars All",
		
		"Pets Stickers",
		"Pets Pages",
		"Pets Patterns",
		"Pets Magic Brushes",
		"Pets Backgrounds",
		"Pets Messages",
		"Pets Shapes",
		"Pets All",
		
		"BH6 Stickers",
		"BH6 Pages",
		"BH6 Patterns",
		"BH6 Magic Brushes",
		"BH6 Backgrounds",
		"BH6 Messages",
		"BH6 Shapes",
		"BH6 All",
		
		"Glitter Pack",
		"Glue Pack",
		"Kaleidescope Pack",
		"Watercolor Pack", 
		
		"Buy All 6",
		"Buy 2 New",
		
		"Cinderella Stickers", 
		"Cinderella Pages", 
		"Cinderella Patterns", 
		"Cinderella Magic Brushes", 
		"Cinderella Backgrounds", 
		"Cinderella Messages", 
		"Cinderella Shapes", 
		"Cinderella All", 
		
		"Princess Stickers",
		"Princess Pages",
		"Princess Patterns",
		"Princess Magic Brushes",
		"Princess Backgrounds",
		"Princess Messages",
		"Princess Shapes",
		"Princess All",
		
		"Completion Pack",
		
		"Cruiseline Pack 01",
		"Cruiseline Pack 02"
	};

	public bool resetPurchasesForTesting = true;
	
	/// <summary>
	/// Opens the store panel, scrolls to the property and logs the navigation. Every active key
	/// binding except storeKeyBinding is flagged with acceptOverride while the store is open.
	/// </summary>
	public void LockedItemSelected(ColouringManager.ColourPaletteGroup property, bool isDeluxeTool, string context = "unknown")
	{
		storeAccessContext = context; //Track where the player accessed the store from
		storePanel.GetComponent<TweenPosition>().PlayForward();
		PropertyScrollSetup.Instance.AutoCenterOnProperty(property, isDeluxeTool);
		Analytics.ELVOFENAnalyticsNavigationAction(context, "store_screen");
		
		//disable other key bindings
		UIKeyBinding[] keyBindings = NGUITools.FindActive<UIKeyBinding>();
		foreach(UIKeyBinding binding in keyBindings){
			if(binding != storeKeyBinding){
				binding.acceptOverride = true;
			}
		}
	}

	/// <summary>
	/// Reverses the panel tween, raises StoreClosed and clears acceptOverride on every active
	/// binding, including the store's own.
	/// </summary>
	public void CloseStore()
	{
		storePanel.GetComponent<TweenPosition>().PlayReverse();
		OnStoreClosed();
		
		//re-enable the other key bindings
		UIKeyBinding[] keyBindings = NGUITools.FindActive<UIKeyBinding>();
		foreach(UIKeyBinding binding in keyBindings){
			binding.acceptOverride = false;
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// Unlock flags are kept as PlayerPrefs ints, where 1 means unlocked and a missing key
		// reads as 0.
		stylusUnlocked = PlayerPrefs.GetInt("StylusUnlock", 0) == 1;
		cruiselinesUnlocked = PlayerPrefs.GetInt("CruiseUnlock", 0) == 1;

		if(cruiseLineUnlockedDebug)
		{
			UnlockCruiseLine();
		}

		if(IsCruiseLinePurchased() && !cruiselinesUnlocked)
		{
			ActivateCruiseLineUnlocked();
		}
	}

	private int savingsPercent;
	public bool cruiseLineUnlockedDebug;
	public GameObject cruiselineUnlockObject;

	bool stylusUnlocked;
	bool cruiselinesUnlocked;

	/// <summary>
	/// Stores the stylus unlock, which makes isPurchased return true for every item except the
	/// cruiseline packs. It then flags the buy buttons for refresh and raises StoreClosed.
	/// </summary>
	public void ActivateStylusUnlock()
	{
		stylusUnlocked = true;
		PlayerPrefs.SetInt("StylusUnlock", 1); 
		RefreshIAPButtons();
		OnStoreClosed();
	}
	
	public IAP[] individualItems;
	
	/// <summary>
	/// Checks run in this order. Cruiseline packs defer to IsCruiseLinePurchased. Owning buyAll6 or
	/// completionPack unlocks every other item. Otherwise the item's own product or the stylus
	/// unlock decides.
	/// </summary>
	public bool isPurchased(IAP iap)
	{
		if(iap == IAP.cruiselinePack01 || iap == IAP.cruiselinePack02)
		{
			return IsCruiseLinePurchased();
		}
	
		if(GetComponent<UnityIAPManager>().GetIsPurchased(GetComponent<StoreInventory>().inventory[(int)IAP.buyAll6].name)
		   || GetComponent<UnityIAPManager>().GetIsPurchased(GetComponent<StoreInventory>().inventory[(int)IAP.completionPack].name))
		{
			return true;
		}
		
		if(GetComponent<UnityIAPManager>().GetIsPurchased(GetComponent<StoreInventory>().inventory[(int)iap].name)|| stylusUnlocked)
		{
			return true;
		}
		return false;
	}
    	
	public bool IsCruiseLinePurchased()
	{
		// Returns false, so the cruiseline packs read as not purchased.
		return false;
	}

	public void UnlockCruiseLine()
	{
		Debug.Log("Cruise lines not available on Android");
	}

	void ActivateCruiseLineUnlocked()
	{
		PlayerPrefs.SetInt("CruiseUnlock", 1); 
		cruiselinesUnlocked = true;

		if(cruiselineUnlockObject != null)
		{
			cruiselineUnlockObject.SetActive(true);
		}
	}

	/// <summary>
	/// Looks up the product id by enum index and returns the price string that UnityIAPManager
	/// gives for it.
	/// </summary>
	public string GetItemPrice(IAP iap)
	{
		string name = GetComponent<StoreInventory>().inventory[(int)iap].name;
		string price = GetComponent<UnityIAPManager>().GetProductPrice(name);

		return price;
	}

	bool isRestore;

	/// <summary>
	/// Buys the item chosen by InitiatatePurchase. Clearing isRestore lets onPurchased report the
	/// payment to analytics.
	/// </summary>
	public void PurchaseItem()
	{
		isRestore = false;
	
		Debug.Log("Purchase " + activeIAP.ToString());
		
		string name = GetComponent<StoreInventory>().inventory[(int)activeIAP].name;
		GetComponent<UnityIAPManager>().BuyProduct(name);
	}
	
	public void RestorePurchases()
	{
		// While this is set, onPurchased skips payment analytics, until the next PurchaseItem
		// clears it.
		isRestore = true;
		GetComponent<UnityIAPManager>().RestorePurchases();
	}
	
	public UIKeyBinding storeKeyBinding;
	
	/// <summary>
	/// Remembers the item and shows the age gate; PurchaseItem later buys activeIAP.
	/// </summary>
	public void InitiatatePurchase(IAP iap)
	{
		activeIAP = iap;
		ageGatePanel.SetActive(true);
	}
	
	void onBillerReady()
	{
		RefreshIAPButtons ();
		CalculatePercentSavings();
	}
	
	/// <summary>
	/// Savings are the summed prices of the individual items minus the buy-all price, as a
	/// percentage rounded down to a multiple of ten. For example, items totalling 20.00 against a
	/// 12.00 bundle give 8 / 20 * 10 = 4, which becomes 40 and shows as "Over 40%".
	/// </summary>
	void CalculatePercentSavings()
	{
		decimal buyPrice = new decimal(0);
		UnityIAPManager manager = GetComponent<UnityIAPManager>();
		StoreInventory inv = GetComponent<StoreInventory>();
		
		foreach(IAP i in individualItems)
		{
			string name = inv.inventory[(int)i].name;
			buyPrice += manager.GetProductPriceDecimal(name);
		}
		
		string buyAllName = inv.inventory[(int)IAP.buyAll].name;
		decimal buyAll = manager.GetProductPriceDecimal(buyAllName);
		
		decimal cost = buyPrice - buyAll;
		
		savingsPercent = (int)(cost / buyPrice * new decimal(10));
		savingsPercent *= 10;
		
		savingsLabel.text = "Over " + savingsPercent.ToString() + "%";
	}
	
	public UILabel savingsLabel;
	
	public void RefreshIAPButtons()
	{
		// Sets needsRefresh on each active BuyIAPButton rather than updating the buttons directly.
		foreach(BuyIAPButton button in NGUITools.FindActive<BuyIAPButton>()){
			button.needsRefresh = true;
		}
		
	}
	
	public BuyAllSwitcher buyAllSwitcher;

	void onTransactionsRestored(bool success)
	{
		print("Transactions restored.");
		RefreshIAPButtons ();
		buyAllSwitcher.initialized = false;
	}
	
	public void onPurchased(PurchaseEventArgs arg) 
	{ 
		if(arg.purchasedProduct.hasReceipt)
		{
			// Stores a PlayerPrefs flag under the product id, but only when the purchase carries a
			// receipt.
			PlayerPrefs.SetInt(arg.purchasedProduct.definition.id, 1);
		}

		string theirPrice = arg.purchasedProduct.metadata.localizedPriceString;
		string theirCurrencyIso = arg.purchasedProduct.metadata.isoCurrencyCode;
		string languageString = Application.systemLanguage.ToString();
		string id = arg.purchasedProduct.definition.id;
		string productID = id;
		string prodSummary = string.Empty;
		StoreInventory inv = GetComponent<StoreInventory>();
		// Finds the analytics label whose inventory slot name matches the product id; prodSummary
		// stays empty when nothing matches.
		for(int i = 0; i < analyticStrings.Length; i++)
		{
			if(inv.inventory[i].name == arg.purchasedProduct.definition.id)
			{
				prodSummary = analyticStrings[i];
				break;
			}
		}
		
		if(!isRestore)
			Analytics.ELVOFENAnalyticsPaymentAction(theirCurrencyIso, languageString, theirPrice, productID, prodSummary, "durable", storeAccessContext);

		print ("price = " + theirPrice + " and currency " + theirCurrencyIso + " " + languageString);
		
		RefreshIAPButtons ();
		buyAllSwitcher.initialized = false;
	}
	
	
	void onFailed()
	{
	}
}
