using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAP = StoreIAPManager.IAP;

// The store, unpaid. Only the store stand-in's test call marks a product bought.
public class StoreTests
{
	// The store answers purchasing's start before the second frame's Update.
	static SceneBuilder StoreReady()
	{
		SceneBuilder scene = StartupTests.NewScene();
		scene.Load();
		Host.Step(2);
		return scene;
	}

	static void Buy(IAP iap)
	{
		// The extra step lets the app take in the purchase before any check.
		UnityPurchasing.TestMarkBought(iap.ToString());
		Host.Step();
	}

	static bool ShownOwned(BuyIAPButton button)
	{
		// All three must hold: purchased, checkmark alpha 1 and button sprite alpha 0.5.
		return button.GetIsPurchased && button.checkmark.alpha == 1f && button.GetComponent<UISprite>().alpha == 0.5f;
	}

	[Fact]
	public void StoreOpensFromALockedPageShowsPricesRefusesAPurchaseAndCloses()
	{
		SceneBuilder scene = StartupTests.NewScene();
		scene.Load();
		Host.Run(4f);
		Program.Perform("click Cruise01");
		// The second line-art entry is a locked page, and clicking it opens the store.
		Program.Perform("click LineArtGrid/#1");
		Host.Run(1f);
		// On Android restoring is refused and its button is removed.
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Host.Log);
		Assert.Null(GameObject.Find("RestorePurchases"));
		BuyIAPButton full = scene.store.buyAllSwitcher.buyAllFull.GetComponent<BuyIAPButton>();
		Assert.True(full.gameObject.activeSelf);
		Assert.Equal("9.99 USD", full.priceLabel.text);
		Assert.Equal("Over 30%", scene.store.savingsLabel.text);
		Assert.False(ShownOwned(full));
		// This property's button shows an empty price label.
		Assert.Equal("", GameObject.Find("08_Cruise01").GetComponent<BuyIAPButton>().priceLabel.text);

		Program.Perform("click 08_Cruise01_zzDeluxe/Items");
		Host.Step();
		BuyIAPButton glitter = GameObject.Find("glitterPack").GetComponent<BuyIAPButton>();
		Assert.Equal("1.99 USD", glitter.priceLabel.text);
		Assert.Equal("DeluxeTools", scene.storeItems.transform.Find("Title").GetComponent<UILabel>().text);
		// Offline a buy button only says so.
		Program.Perform("click glitterPack");
		Assert.False(scene.store.ageGatePanel.activeSelf);
		Assert.Equal("Internet not available", EtceteraAndroid.Alerts.Single().title);
		Program.Perform("answer OK");

		// The finally block puts the default of no network back even when an assertion throws.
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		try {
			Program.Perform("click glitterPack");
			Assert.True(scene.store.ageGatePanel.activeSelf);
			Program.Perform("click Continue");
			Host.Step();
		} finally {
			Host.InternetReachability = NetworkReachability.NotReachable;
		}
		Assert.False(scene.store.ageGatePanel.activeSelf);
		// The purchase is declined, so neither the display nor PlayerPrefs marks it owned.
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'android.glitterPack', PurchaseFailureReason: PaymentDeclined", Host.Log);
		Assert.False(ShownOwned(glitter) || scene.store.isPurchased(IAP.glitterPack));
		Assert.Equal(0, PlayerPrefs.GetInt("glitterPack", 0));

		// The back key closes the store, the other keys work again, and the page list is checked again: still locked.
		Program.Perform("key Escape");
		Host.Run(1f);
		// A closed store panel sits at y -2048.
		Assert.Equal(new Vector3(0f, -2048f, 0f), scene.storePanel.transform.localPosition);
		Assert.All(NGUITools.FindActive<UIKeyBinding>(), b => Assert.False(b.acceptOverride));
		// The unlock check is logged once when the page list is first built and once after the
		// store closes.
		Assert.Equal(2, Host.Log.Count(l => l == "attempting unlock on: cruiselinePack01:False"));
		Assert.True(scene.lineArtSetup.GetComponentsInChildren<LineArtSelection>()[1].lockIcon.enabled);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error:"));
	}

	[Fact]
	public void ABoughtPropertyPackOwnsItsItemsAndUnlocksItsToolsOnClose()
	{
		SceneBuilder scene = StoreReady();
		SubItemsPurchaseManager.SubItems first = scene.storeItems.subItems[0], second = scene.storeItems.subItems[1];
		// The property's whole pack is its first parent IAP.
		IAP whole = first.parentIAPs[0];
		GameObject property = PropertyScrollSetup.Instance.buttons[(int)first.group].gameObject;
		ToolUnlockControl tool = PropertyTool(first), otherTool = PropertyTool(second);
		Assert.True(tool.locked.activeSelf && otherTool.locked.activeSelf);

		Buy(whole);
		Assert.Equal(1, PlayerPrefs.GetInt(whole.ToString(), 0));
		// The analytics event carries currency, language, the price 2.99 USD and the product.
		Assert.Contains("ELVOFENAnalyticsPaymentAction(USD, English, 2.99 USD, " + whole, Analytics.Events.Single(e => e.StartsWith("ELVOFENAnalyticsPaymentAction")));
		Assert.True(ShownOwned(property.GetComponent<BuyIAPButton>()));
		Program.Perform("click " + property.name + "/Items");
		Host.Step();
		Assert.All(scene.storeItems.iapButtons, b => Assert.True(ShownOwned(b)));
		Assert.Equal(0.5f, property.GetComponent<StorePropertyButton>().itemsOverlay.alpha);
		Program.Perform("click " + PropertyScrollSetup.Instance.buttons[(int)second.group].name + "/Items");
		Host.Step();
		// Another property's items are not owned by the first property's pack.
		Assert.All(scene.storeItems.iapButtons, b => Assert.False(b.GetIsPurchased));

		// Tools check their locks when the store closes: the property's tool unlocks, the other's stays locked.
		Assert.True(tool.locked.activeSelf);
		Program.Perform("click CloseStore");
		Assert.False(tool.locked.activeSelf);
		Assert.True(otherTool.locked.activeSelf);
	}

	// A tool that one of the property's packs or its whole pack unlocks.
	static ToolUnlockControl PropertyTool(SubItemsPurchaseManager.SubItems property)
	{
		// The holder stays inactive while the fields are set, so Awake and OnEnable see them only
		// once it is activated.
		GameObject holder = new GameObject("Tool");
		holder.SetActive(false);
		ToolUnlockControl tool = holder.AddComponent<ToolUnlockControl>();
		tool.locked = new GameObject("Locked");
		tool.propertyOverride = true;
		// The tool is unlocked by the property's third item or by its whole pack.
		tool.propertyUnlocks = new[] { new ToolUnlockControl.PropertyDependentUnlock { category = property.group, specificUnlocks = new[] { property.iaps[2], property.parentIAPs[0] } } };
		holder.SetActive(true);
		tool.SetGroup(property.group);
		return tool;
	}

	[Fact]
	public void TheCompletionPackCoversEverythingButTheCruiseLine()
	{
		SceneBuilder scene = StoreReady();
		Assert.False(scene.store.isPurchased(IAP.buyAll));
		Buy(IAP.completionPack);
		foreach (IAP iap in Enum.GetValues(typeof(IAP))) {
			// Every enum value except the two cruise-line packs counts as bought.
			Assert.Equal(iap != IAP.cruiselinePack01 && iap != IAP.cruiselinePack02, scene.store.isPurchased(iap));
		}
		// A new app start: nothing bought in the last one is owned.
		StoreIAPManager store = StoreReady().store;
		Buy(IAP.gluePack);
		Assert.True(store.isPurchased(IAP.gluePack));
		Assert.False(store.isPurchased(IAP.glitterPack) || store.isPurchased(IAP.deluxeToolPack) || store.isPurchased(IAP.buyAll));
		// The store is unpaid: the cruise-line pack is not owned.
		Assert.False(store.isPurchased(IAP.cruiselinePack01));
	}

	[Fact]
	public void BuyAllOfferFollowsWhatIsOwned()
	{
		BuyAllSwitcher offers = StoreReady().store.buyAllSwitcher;
		// Lists the names of the active offers joined by commas.
		Func<string> shown = () => string.Join(",", new[] { offers.buyAllFull, offers.buyAllSupplement, offers.buyAllCompletion }.Where(o => o.activeSelf).Select(o => o.name));
		// The offer goes from Full to Completion after a major pack, then to Supplement after
		// buyAll, then back to Full, shown owned, after buyAll6.
		Assert.Equal("Full", shown());
		Buy(offers.majorPacks[0]);
		Assert.Equal("Completion", shown());
		Buy(IAP.buyAll);
		Assert.Equal("Supplement", shown());
		Buy(IAP.buyAll6);
		Assert.Equal("Full", shown());
		Assert.True(ShownOwned(offers.buyAllFull.GetComponent<BuyIAPButton>()));
	}

	[Fact]
	public void RestoringOnAppleHandsBackWhatWasBoughtWithoutAPayment()
	{
		// On Apple with a network, restoring already runs once at startup, as the first log count
		// shows.
		Host.Platform = RuntimePlatform.IPhonePlayer;
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		try {
			SceneBuilder scene = StoreReady();
			Assert.Equal(1, Host.Log.Count(l => l == "Transactions restored."));
			Buy(IAP.deluxeToolPack);
			Program.Perform("click RestorePurchases");
			Host.Step();
			Assert.Equal(2, Host.Log.Count(l => l == "Transactions restored."));
			Assert.Equal(2, Host.Log.Count(l => l == "ProcessPurchase: FAIL. Unrecognized product: 'deluxeToolPack'"));
			// Only the bought pack logged a payment event, so restoring logs none.
			Assert.Single(Analytics.Events, e => e.StartsWith("ELVOFENAnalyticsPaymentAction"));
			Assert.True(scene.store.isPurchased(IAP.glitterPack) == false && scene.store.isPurchased(IAP.deluxeToolPack));
		} finally {
			Host.Platform = RuntimePlatform.Android;
			Host.InternetReachability = NetworkReachability.NotReachable;
		}
	}
}
