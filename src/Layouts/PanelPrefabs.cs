// The popup panels as prefabs (Resources "Prefabs/NAME", opened by Panel.Open under the Canvas), with the children their scripts look up and the inspector's button wiring.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class PanelPrefabs
{
	/// <summary>
	/// Each panel becomes a prefab resource under its own name; its children are added with
	/// Prefabs.Child, whose names the scripts depend on.
	/// </summary>
	public static void Build()
	{
		var gameOver = Panel<GameOverPanel>("GameOverPanel");
		Score<ScoreNumberText>("Score", gameOver.gameObject);
		Score<KillsNumberText>("Kills", gameOver.gameObject);
		Button("Replay", gameOver.gameObject, gameOver, "Replay");
		Button("Share", gameOver.gameObject, gameOver, "Share");
		Button("Home", gameOver.gameObject).gameObject.AddComponent<HomeButton>();
		// The NoAds button sends billing success and failure back to GameOverPanel.
		Purchase("NoAds", gameOver.gameObject, "no_ads", gameOver, "OnPurchaseNoAdsSucceeded", "OnPurchaseNoAdsFailed");

		Revive();

		var rate = Panel<RatePanel>("RatePanel");
		var inner = Child("InnerPanel", rate);
		Prefabs.Text("Title", inner);
		// The Rate button carries its own Text child, separate from the Title text.
		Prefabs.Text("Text", Button("Rate", inner, rate, "Rate").gameObject);
		Close(rate, inner);

		var rateForReward = Panel<RateForRewardPanel>("RateForRewardPanel");
		// The value is set on the prefab, so every opened copy carries the skin name "star".
		rateForReward.rewardSkinName = "star";
		inner = Child("InnerPanel", rateForReward);
		Prefabs.Text("Desc", inner);
		Button("Rate", inner, rateForReward, "Rate");
		Close(rateForReward, inner);

		// closing it ends the round (RateSuccessPanel.OnClose), so its button closes rather than cancels
		var rateSuccess = Panel<RateSuccessPanel>("RateSuccessPanel");
		Button("OK", Child("InnerPanel", rateSuccess), rateSuccess, "Close");

		var promo = Panel<PromoPanel>("PromoPanel");
		inner = Child("InnerPanel", promo);
		var image = Prefabs.Child("Image", inner);
		image.AddComponent<Image>();
		image.AddComponent<WebImage>();
		Button("Download", inner, promo, "Download");
		Close(promo, inner);

		// Later is its decline button
		var upgrade = Panel<UpgradePanel>("UpgradePanel");
		inner = Child("InnerPanel", upgrade);
		Prefabs.Text("Title", inner);
		Prefabs.Text("Body", inner);
		Button("Upgrade", inner, upgrade, "Upgrade");
		Button("Later", inner, upgrade, "Later");

		// no script of its own: the buttons call GameManager, as a prefab's inspector reaches it,
		// through a GameManager asset (ShareReward reads only statics)
		var shareReward = Panel<Panel>("ShareRewardPanel");
		// The GameManager prefab is not registered as a resource; it exists only as this listener
		// target.
		var manager = Engine.CreatePrefab("GameManager").AddComponent<GameManager>();
		inner = Child("InnerPanel", shareReward);
		var share = Button("Share", inner, manager, "ShareReward");
		// Share's click runs its listeners in the order added: ShareReward first, then the panel's
		// Close.
		share.onClick.AddPersistentListener(shareReward, "Close");
		Close(shareReward, inner);

		var shareVirus = Panel<ShareVirusPanel>("ShareVirusPanel");
		inner = Child("InnerPanel", shareVirus);
		Prefabs.Text("Title", inner);
		Prefabs.Text("Body", inner);
		Prefabs.Text("Remark", inner);
		Prefabs.Text("Text", Button("Share", inner, shareVirus, "Share").gameObject);
		Prefabs.Text("Text", Button("URL", inner, shareVirus, "CopyURL").gameObject);
		// Total and Today each hold a Value child with an InputField.
		Prefabs.Child("Value", Prefabs.Child("Total", inner)).AddComponent<InputField>();
		Prefabs.Child("Value", Prefabs.Child("Today", inner)).AddComponent<InputField>();
		Close(shareVirus, inner);

		// its Button plays a rewarded video (NotEnoughCoin adds that listener)
		var notEnough = Panel<NotEnoughCoin>("NotEnoughCoin");
		inner = Child("InnerPanel", notEnough);
		Prefabs.Text("Title", inner);
		Button("Button", inner);
		Close(notEnough, inner);

		var freeTrial = Panel<FreeTrialPanel>("FreeTrialPanel");
		inner = Child("InnerPanel", freeTrial);
		Button("Try", inner, freeTrial, "TrySkill");
		Close(freeTrial, inner);

		var freeTrialEnds = Panel<FreeTrialEndsPanel>("FreeTrialEndsPanel");
		inner = Child("InnerPanel", freeTrialEnds);
		// Buy sells the same product id as the shop's skill item.
		Purchase("Buy", inner, "skill_cannon", freeTrialEnds, "OnPurchaseSucceeded", "OnPurchaseFailed");
		Close(freeTrialEnds, inner);
	}

	// coin and video revive close it; the countdown's end cancels it, which goes on to the game over
	static void Revive()
	{
		// RevivePanel uses the base Panel class, and its parts are attached to the panel itself
		// rather than to an InnerPanel.
		var revive = Panel<Panel>("RevivePanel");
		var go = revive.gameObject;
		Prefabs.Text("Title", go).gameObject.AddComponent<ReviveTitle>();

		var time = Prefabs.Child("ReliveTime", go).AddComponent<ReliveTime>();
		Prefabs.Text("Text", time.gameObject);
		var circle = Prefabs.Child("Circle", time.gameObject);
		circle.AddComponent<Image>().sprite = Prefabs.Sprite("circle");
		// The circle's fill drains from 1 to 0 over 5 seconds. On completion,
		// ReliveTime.OnTweenComplete runs, and ReliveTime's closeEvent calls Cancel on the panel.
		var tween = circle.AddComponent<TweenFillAmount>();
		tween.from = 1f;
		tween.to = 0f;
		tween.time = 5f;
		tween.onComplete.AddPersistentListener(time, "OnTweenComplete");
		time.closeEvent.AddPersistentListener(revive, "Cancel");

		var coin = Button("CoinRelive", go).gameObject.AddComponent<CoinRelive>();
		Prefabs.Text("Text", coin.gameObject);
		Prefabs.Child("Cover", coin.gameObject);
		coin.closeEvent.AddPersistentListener(revive, "Close");

		var video = Button("VideoRelive", go).gameObject.AddComponent<VideoRelive>();
		Prefabs.Child("Cover", video.gameObject);
		// VideoRelive can reach the countdown's SetStop through setStopEvent, and closes the panel
		// through closeEvent.
		video.setStopEvent.AddPersistentListener(time, "SetStop");
		video.closeEvent.AddPersistentListener(revive, "Close");

		// The revive panel's Close button sits on the panel root, since it has no inner panel.
		Close(revive, go);
	}

	static T Panel<T>(string name) where T : Panel
	{
		// The prefab is registered under "Prefabs/" plus its name before the script is added, and
		// the added component is returned.
		var go = Engine.CreatePrefab(name);
		Engine.RegisterResource("Prefabs/" + name, go);
		return go.AddComponent<T>();
	}

	static GameObject Child(string name, Component parent)
	{
		return Prefabs.Child(name, parent.gameObject);
	}

	static Button Button(string name, GameObject parent, Object target = null, string method = null)
	{
		var button = Prefabs.Child(name, parent).AddComponent<Button>();
		// With no target, no listener is added and method is ignored.
		if (target != null) {
			button.onClick.AddPersistentListener(target, method);
		}
		return button;
	}

	static void Close(Panel panel, GameObject parent)
	{
		// Close buttons call Cancel rather than Close.
		Button("Close", parent, panel, "Cancel");
	}

	static void Score<T>(string name, GameObject parent) where T : Component
	{
		var text = Prefabs.Text(name, parent);
		// Each score text gets NumberText as well as its own text script, in that order.
		text.gameObject.AddComponent<NumberText>();
		text.gameObject.AddComponent<T>();
	}

	// the button asks billing (the IAPButton stand-in has no click of its own)
	static void Purchase(string name, GameObject parent, string productId, Object target, string succeeded, string failed)
	{
		var button = Button(name, parent);
		var iap = button.gameObject.AddComponent<IAPButton>();
		iap.productId = productId;
		iap.onPurchaseComplete.AddPersistentListener(target, succeeded);
		iap.onPurchaseFailed.AddPersistentListener(target, failed);
		// A click calls PurchaseProduct on the IAPButton; the billing result comes back through
		// onPurchaseComplete or onPurchaseFailed to the named methods on target.
		button.onClick.AddPersistentListener(iap, "PurchaseProduct");
	}
}
