// The example's scene builder, store part: the store manager with its purchasing and inventory,
// the store panel and its property scroll.
using System;
using UnityEngine;

public partial class SceneBuilder
{
	public StoreIAPManager store;
	public UIPanel storePanel;

	partial void BuildStore()
	{
		GameObject go = Root("StoreManager");
		StoreInventory inventory = go.AddComponent<StoreInventory>();
		string[] names = Enum.GetNames(typeof(StoreIAPManager.IAP));
		inventory.inventory = new StoreInventory.IAPInventoryItem[names.Length];
		for (int i = 0; i < names.Length; i++) {
			inventory.inventory[i] = new StoreInventory.IAPInventoryItem();
			inventory.inventory[i].name = names[i];
			inventory.inventory[i].googleplayName = "android." + names[i];
			inventory.inventory[i].iosName = "ios." + names[i];
		}
		go.AddComponent<UnityIAPManager>();
		store = go.AddComponent<StoreIAPManager>();

		storePanel = Panel("StorePanel", true);
		TweenPosition slide = storePanel.gameObject.AddComponent<TweenPosition>();
		slide.from = new Vector3(0f, -2048f, 0f);
		slide.duration = 0.5f;
		slide.enabled = false;
		storePanel.transform.localPosition = slide.from;
		store.storePanel = storePanel.gameObject;
		store.storeKeyBinding = storePanel.gameObject.AddComponent<UIKeyBinding>();
		store.storeKeyBinding.keyCode = KeyCode.Escape;
		Child(storePanel.gameObject, "CloseStore").AddComponent<UIButton>().onClick.Add(new EventDelegate(store, "CloseStore"));
		store.ageGatePanel = Child(storePanel.gameObject, "AgeGate");
		store.ageGatePanel.SetActive(false);

		// The property buttons, one for each palette group, in a centred scroll.
		GameObject scroll = Child(storePanel.gameObject, "PropertyScroll");
		PropertyScrollSetup properties = scroll.AddComponent<PropertyScrollSetup>();
		scroll.AddComponent<UIScrollView>();
		GameObject grid = Child(scroll, "Grid");
		grid.AddComponent<UIGrid>().sorted = true;
		grid.AddComponent<UICenterOnChild>();
		string[] groups = Enum.GetNames(typeof(ColouringManager.ColourPaletteGroup));
		properties.buttons = new Transform[groups.Length];
		for (int i = 0; i < groups.Length; i++) {
			properties.buttons[i] = Child(grid, i.ToString("00") + "_" + groups[i]).transform;
		}
		properties.deluxeToolButton = Child(grid, "DeluxeTools").transform;

		GameObject offers = Child(storePanel.gameObject, "BuyAll");
		store.buyAllSwitcher = offers.AddComponent<BuyAllSwitcher>();
		store.buyAllSwitcher.majorPacks = new StoreIAPManager.IAP[0];
		store.buyAllSwitcher.buyAllFull = Child(offers, "Full");
		store.buyAllSwitcher.buyAllSupplement = Child(offers, "Supplement");
		store.buyAllSwitcher.buyAllCompletion = Child(offers, "Completion");
	}
}
