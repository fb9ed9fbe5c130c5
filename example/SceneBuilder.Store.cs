// The example's scene builder, store part: the store manager with its purchasing and inventory,
// the store panel with its buy buttons, age gate, buy-all offers, property scroll and items.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using IAP = StoreIAPManager.IAP;

public partial class SceneBuilder
{
	public StoreIAPManager store;
	public UIPanel storePanel;
	public SubItemsPurchaseManager storeItems;

	// The kinds of pack each property sells, as the packs are named: <property>Stickers ... <property>All.
	static readonly string[] itemKinds = { "Stickers", "Pages", "Patterns", "MagicBrushes", "Backgrounds", "Messages", "Shapes" };

	partial void BuildStore()
	{
		// A new app start: purchasing is not set up yet and nobody listens for the store closing.
		BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(UnityIAPManager).GetField("m_StoreController", statics).SetValue(null, null);
		typeof(UnityIAPManager).GetField("m_StoreExtensionProvider", statics).SetValue(null, null);
		typeof(StoreIAPManager).GetField("StoreClosed", statics).SetValue(null, null);

		GameObject go = Root("StoreManager");
		StoreInventory inventory = go.AddComponent<StoreInventory>();
		string[] names = Enum.GetNames(typeof(IAP));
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
		// The back key clicks the close button; it is the one binding left on while the store is open.
		GameObject close = Child(storePanel.gameObject, "CloseStore");
		close.AddComponent<UIButton>().onClick.Add(new EventDelegate(store, "CloseStore"));
		store.storeKeyBinding = close.AddComponent<UIKeyBinding>();
		store.storeKeyBinding.keyCode = KeyCode.Escape;
		Child(storePanel.gameObject, "RestorePurchases").AddComponent<RestorePurchaseButton>();

		// The age gate: its continue button buys the product chosen and closes the gate.
		store.ageGatePanel = Child(storePanel.gameObject, "AgeGate");
		store.ageGatePanel.AddComponent<UIPanel>();
		store.ageGatePanel.SetActive(false);
		GameObject proceed = Child(store.ageGatePanel, "Continue");
		proceed.AddComponent<UIButton>().onClick.Add(new EventDelegate(store, "PurchaseItem"));
		UIButtonActivateNew hide = proceed.AddComponent<UIButtonActivateNew>();
		hide.target = store.ageGatePanel;
		hide.state = false;

		// The items of the property chosen, or the tool packs for the deluxe tools; a property's
		// title and overlay show above them.
		GameObject items = Child(storePanel.gameObject, "Items");
		items.AddComponent<UIScrollView>();
		storeItems = items.AddComponent<SubItemsPurchaseManager>();
		storeItems.propertiesGrid = Child(items, "PropertyItems");
		storeItems.propertiesGrid.SetActive(false);
		storeItems.iapButtons = Array.ConvertAll(itemKinds, k => Buy(Child(storeItems.propertiesGrid, k), IAP.buyAll));
		storeItems.toolsGrid = Child(items, "ToolItems");
		storeItems.toolsGrid.SetActive(false);
		foreach (IAP tool in new[] { IAP.glitterPack, IAP.gluePack, IAP.kaleidescopePack, IAP.waterColourPack }) {
			Buy(Child(storeItems.toolsGrid, tool.ToString()), tool, IAP.deluxeToolPack);
		}
		UILabel title = Child(items, "Title").AddComponent<UILabel>();
		UITexture overlay = Child(items, "Overlay").AddComponent<UITexture>();

		// The property buttons, one for each palette group, in a centred scroll: each sells its
		// property's whole pack, and its Items button shows the property's packs.
		GameObject scroll = Child(storePanel.gameObject, "PropertyScroll");
		PropertyScrollSetup properties = scroll.AddComponent<PropertyScrollSetup>();
		scroll.AddComponent<UIScrollView>();
		GameObject grid = Child(scroll, "Grid");
		grid.AddComponent<UIGrid>().sorted = true;
		grid.AddComponent<UICenterOnChild>();
		string[] groups = Enum.GetNames(typeof(ColouringManager.ColourPaletteGroup));
		properties.buttons = new Transform[groups.Length];
		List<SubItemsPurchaseManager.SubItems> subItems = new List<SubItemsPurchaseManager.SubItems>();
		List<IAP> wholePacks = new List<IAP>(), individual = new List<IAP> { IAP.deluxeToolPack };
		for (int i = 0; i < groups.Length; i++) {
			GameObject button = Child(grid, i.ToString("00") + "_" + groups[i]);
			properties.buttons[i] = button.transform;
			string prefix = PackPrefix(groups[i]);
			IAP cruisePack;
			if (prefix != null) {
				IAP all = (IAP)Enum.Parse(typeof(IAP), prefix + "All");
				// The first properties come with the original buy-all, the later two with its supplement.
				IAP offer = all < IAP.buyAll6 ? IAP.buyAll : IAP.buy2New;
				SubItemsPurchaseManager.SubItems sub = new SubItemsPurchaseManager.SubItems();
				sub.group = (ColouringManager.ColourPaletteGroup)i;
				sub.iaps = Array.ConvertAll(itemKinds, k => (IAP)Enum.Parse(typeof(IAP), prefix + k));
				sub.parentIAPs = new[] { all, offer };
				subItems.Add(sub);
				wholePacks.Add(all);
				if (offer == IAP.buyAll) individual.Add(all);
				Buy(button, all, offer);
				PropertyButton(button, sub.group, title, overlay);
			} else if (groups[i].StartsWith("Cruise") && Enum.TryParse("cruiselinePack" + groups[i].Substring(6), out cruisePack)) {
				Buy(button, cruisePack);
			}
		}
		storeItems.subItems = subItems.ToArray();
		GameObject deluxe = Child(grid, "DeluxeTools");
		properties.deluxeToolButton = deluxe.transform;
		Buy(deluxe, IAP.deluxeToolPack, IAP.buyAll);
		PropertyButton(deluxe, ColouringManager.ColourPaletteGroup.Blank, title, overlay);

		// The buy-all offers; the full one tells its savings against the packs it holds.
		GameObject offers = Child(storePanel.gameObject, "BuyAll");
		store.buyAllSwitcher = offers.AddComponent<BuyAllSwitcher>();
		store.buyAllSwitcher.majorPacks = wholePacks.ToArray();
		store.buyAllSwitcher.buyAllFull = Buy(Child(offers, "Full"), IAP.buyAll).gameObject;
		store.buyAllSwitcher.buyAllSupplement = Buy(Child(offers, "Supplement"), IAP.buy2New).gameObject;
		store.buyAllSwitcher.buyAllCompletion = Buy(Child(offers, "Completion"), IAP.completionPack).gameObject;
		store.savingsLabel = Child(store.buyAllSwitcher.buyAllFull, "Savings").AddComponent<UILabel>();
		store.individualItems = individual.ToArray();
	}

	/// <summary>
	/// The name part shared by a property's packs: the one whose whole pack ("...All") is named like the group.
	/// </summary>
	static string PackPrefix(string group)
	{
		string g = group.ToLower();
		foreach (string name in Enum.GetNames(typeof(IAP))) {
			string p = name.EndsWith("All") ? name.Substring(0, name.Length - 3) : null;
			if (p != null && (g.Contains(p.ToLower()) || p.ToLower().Contains(g))) {
				return p;
			}
		}
		return null;
	}

	/// <summary>
	/// Makes go a buy button for the pack, owned also when one of parents is, with its price and check mark.
	/// </summary>
	BuyIAPButton Buy(GameObject go, IAP iap, params IAP[] parents)
	{
		go.AddComponent<UISprite>();
		BuyIAPButton button = go.AddComponent<BuyIAPButton>();
		button.iap = iap;
		button.parentIAPs = parents;
		button.priceLabel = Child(go, "Price").AddComponent<UILabel>();
		button.checkmark = Child(go, "Check").AddComponent<UISprite>();
		return button;
	}

	void PropertyButton(GameObject button, ColouringManager.ColourPaletteGroup group, UILabel title, UITexture overlay)
	{
		StorePropertyButton property = button.AddComponent<StorePropertyButton>();
		property.group = group;
		property.labelTitle = button.name.Substring(button.name.IndexOf('_') + 1);
		property.overlayColour = Color.white;
		property.label = title;
		property.itemsOverlay = overlay;
		property.itemManager = storeItems;
		Child(button, "Items").AddComponent<UIButton>().onClick.Add(new EventDelegate(property, "ScrollDragStop"));
	}
}
