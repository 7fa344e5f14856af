// The Shop scene: ShopController, the skin and skill lists with their item templates, the coin buttons and tabs.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the Shop scene: a ShopController, one template item for each list, coin buttons, tabs and
/// a Home button.
/// </summary>
public static class ShopLayout
{
	public static void Build()
	{
		var shopController = Layouts.Root("ShopController");
		shopController.AddComponent<ShopController>();

		var canvas = Layouts.Root("Canvas", true);

		// skins: a grid grown from the first item, whose last Skin child is the head
		var skins = Layouts.Add("Skins", canvas);
		skins.GetComponent<RectTransform>().sizeDelta = new Vector2(660, 120);
		skins.AddComponent<SkinPanel>();
		var skinItem = Layouts.Button("SkinItem", skins).gameObject;
		skinItem.AddComponent<SkinItem>();
		var skin = Layouts.Add("Skin", skinItem);
		// The loop adds Body3, Body2 and Body1 in that order, and then Head, so the head ends up
		// as the last child.
		for (int i = 3; i > 0; i--) {
			Layouts.Add("Body" + i, skin).AddComponent<Image>();
		}
		Layouts.Add("Head", skin).AddComponent<Image>();
		Layouts.Add("Random", skinItem).AddComponent<Image>();
		Layouts.Text("Cost", Layouts.Add("Coin", skinItem));
		Layouts.Add("Selected", skinItem);
		Layouts.Add("Marker", skinItem);

		// skills: a row grown from the first item; skill 2 is also sold by billing
		var skills = Layouts.Add("Skills", canvas);
		skills.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 300);
		skills.AddComponent<SkillPanel>();
		var skillItem = Layouts.Button("SkillItem", skills).gameObject;
		// Billing results for "skill_cannon" go to the SkillItem; no click listener is wired to
		// PurchaseProduct here.
		var iap = skillItem.AddComponent<IAPButton>();
		var item = skillItem.AddComponent<SkillItem>();
		iap.productId = "skill_cannon";
		iap.onPurchaseComplete.AddPersistentListener(item, "OnPurchaseSucceeded");
		iap.onPurchaseFailed.AddPersistentListener(item, "OnPurchaseFailed");
		var icon = Layouts.Add("Icon", skillItem);
		icon.AddComponent<Image>();
		Layouts.Text("Name", icon);
		var coin = Layouts.Add("Coin", skillItem);
		Layouts.Text("Text", Layouts.Add("Cost", coin));
		Layouts.Add("Price", coin);
		Layouts.Text("Text", Layouts.Add("HasOwn", skillItem));
		Layouts.Add("Selected", skillItem);
		Layouts.Add("Cover", skillItem);

		Layouts.Text("Coins", canvas).gameObject.AddComponent<CoinText>();
		Layouts.Button("CoinRate", canvas).gameObject.AddComponent<CoinRate>();
		Layouts.Button("CoinShare", canvas).gameObject.AddComponent<CoinShare>();
		Layouts.Button("CoinVideo", canvas).gameObject.AddComponent<CoinVideo>();
		var tabs = Layouts.Add("Tabs", canvas);
		tabs.AddComponent<WhetherShowCoinShop>();
		// SkillToggle starts on and CoinToggle starts off.
		Tab("SkillToggle", tabs, true);
		Tab("CoinToggle", tabs, false);
		Layouts.Button("Home", canvas).gameObject.AddComponent<HomeButton>();
	}

	static void Tab(string name, GameObject parent, bool on)
	{
		var tab = Layouts.Add(name, parent);
		tab.AddComponent<Image>();
		tab.AddComponent<Toggle>().isOn = on;
		// textColor holds grey (0.5) first and white second.
		tab.AddComponent<ShopToggleItem>().textColor = new[] { new Color(0.5f, 0.5f, 0.5f), Color.white };
		Layouts.Text("Text", tab);
	}
}
