/*
 * Runs the game through Play's Start, Config and Do helpers and checks what remote config shows
 * and stores: promo cadence and counts, forced against optional panels, the launch check after
 * being away, the rate panel, and GameManager methods called by name. Where a test uses Config, it
 * comes before Start. Do returns the log of its commands, which the asserts search.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The panels the remote config drives (and the promo check back from away); GameManager's calls reached by `send`.
public class ConfigPanelTests : Play
{
	// two promos whose images are PNG files of this test
	void Promos(string more = "")
	{
		// Each file adds one quoted file URL, with a comma before every entry after the first.
		string images = "";
		foreach (var name in new[] { "promoA", "promoB" }) {
			string file = Path.Combine(Path.GetDirectoryName(prefsPath), name + ".png");
			// Both images get the same bytes, so the asserts tell them apart only by sprite name,
			// which matches the file name.
			File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 2, 0, 0, 0, 3 });
			images += (images == "" ? "" : ", ") + "\"file://" + file + "\"";
		}
		// The extra text lands inside the JSON object, so callers start it with a comma.
		Config("\"promoIds\": [\"com.a.game\", \"com.example.snake\"], \"promoUrls\": [\"https://a.example/\", \"https://b.example/\"], \"promoImages\": [" + images + "]" + more);
	}

	string BackHome()
	{
		// Each call is one arrival at the home screen, where a promo may open.
		return Do("click Canvas/Play", "wait 1", "click Canvas/Home", "wait 1");
	}

	[Fact]
	public void PromoShowsOnItsCadenceEachUpToItsCountWithTheLoadersImage()
	{
		Promos(", \"promoInterval\": 2, \"promoMaxCount\": 2");
		Start();
		var shown = "";
		for (int i = 0; i < 5; i++) {
			BackHome();
			var image = GameObject.Find("Canvas/PromoPanel/InnerPanel/Image");
			shown += (image == null ? "-" : image.GetComponent<UnityEngine.UI.Image>().sprite.name) + " ";
			// The panel is closed on the first four passes, and after the fifth it stays open for
			// the Download click.
			if (image != null && i < 4) {
				Do("click Canvas/PromoPanel/InnerPanel/Close");
			}
		}
		// Interval 2 shows a promo on arrivals one, three and five, and count 2 lets promoA take
		// two showings before promoB.
		Assert.Equal("promoA - promoA - promoB ", shown);
		Assert.Contains("OpenURL: https://b.example/", Do("click Canvas/PromoPanel/InnerPanel/Download"));
		Assert.False(Panel.IsOpened("PromoPanel"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ForcedPanelsStayWhereUnforcedOnesClose(bool force)
	{
		string f = force ? "true" : "false";
		Promos(", \"promoInterval\": 1, \"upgradeUrl\": \"https://up.example/\", \"upgradeForce\": " + f + ", \"promoForce\": " + f);
		Start();
		Assert.Contains("OpenURL: https://up.example/", Do("click Canvas/UpgradePanel/InnerPanel/Upgrade"));
		Assert.Equal(force, Panel.IsOpened("UpgradePanel"));
		BackHome();
		// Clicking the outer panel rather than a button closes the promo only when it is not
		// forced.
		Do("click Canvas/PromoPanel");
		Assert.Equal(force, Panel.IsOpened("PromoPanel"));
		// A second Start brings the upgrade panel back. Later then closes it either way, but it
		// requests quit only when the upgrade is forced.
		Start();
		Do("click Canvas/UpgradePanel/InnerPanel/Later");
		Assert.False(Panel.IsOpened("UpgradePanel"));
		Assert.Equal(force, Engine.quitRequested);
	}

	[Fact]
	public void BackFromAwayStoresPromoTargetsTheServerReportsLaunchedByMd5()
	{
		Promos();
		Start();
		string log = Do("away 5", "wait 1");
		// The log carries the package id only as its MD5 hash.
		Assert.Contains("topackage=" + EzCrypto.MD5("com.a.game"), log);
		Assert.True(EzPrefs.GetBool("com.example.snake"));
		Assert.False(EzPrefs.GetBool("com.a.game"));
		// Once the first promo's launch is recorded for this device, the next return stores it,
		// and the already stored second promo's hash is gone from the log.
		log = Do("send EzRestApi RecordLaunch " + EzIds.deviceID + " com.a.game", "away 5", "wait 1");
		Assert.True(EzPrefs.GetBool("com.a.game"));
		Assert.DoesNotContain(EzCrypto.MD5("com.example.snake"), log);
	}

	[Fact]
	public void RatePanelOnAndroidRatesAndGoesOnToTheGameOver()
	{
		Config("\"rateFirst\": 1, \"reviveMinTime\": 1000, \"adShowFirst\": 100");
		Start();
		Application.platform = RuntimePlatform.Android;
		Do("click Canvas/Play", "wait 1", "send GameManager OnGameOver");
		Assert.Contains("OpenURL: https://play.google.com", Do("click Canvas/RatePanel/InnerPanel/Rate", "wait 1"));
		Assert.True(Panel.IsOpened("GameOverPanel"));
	}

	[Theory]
	[InlineData(0, "OpenURL: https://a.example/")]
	[InlineData(1, "complete\":true")]
	[InlineData(2, "Invalid promo index: 2")]
	public void GotoPromoRewardOpensStoresOrLogs(int index, string expected)
	{
		Promos();
		Start();
		Assert.Contains(expected, Do("send GameManager GotoPromoReward " + index, "wait 1"));
		// Only index 1 marks the second promo as done in prefs.
		Assert.Equal(index == 1, EzPrefs.GetBool("com.example.snake"));
	}

	[Fact]
	public void SentCallsGiveCoinsShareRelockAndSwitchScenes()
	{
		Start();
		var gm = GameManager.instance;
		Assert.Contains("PlayOneShot: coin", Do("send GameManager OnRewardedFromTaoLu 150", "send GameManager OnGainedFromTaoLu 60"));
		// 150 rewarded plus 60 gained gives 210.
		Assert.Equal(210, gm.playerCoins);
		Assert.True(gm.CanAffordToSkill() && gm.CanAffordToSkin());
		Do("send GameManager RelockSkin green", "send GameManager RelockSkill 0", "send GameManager SetBraveMode");
		Assert.False(gm.IsSkinUnlocked("green") || gm.unlockedSkins.Contains("green") || gm.IsSkillUnlocked(0));
		Assert.True(gm.IsBraveMode() && !gm.IsNormalMode() && !gm.IsTreasureMode());
		Do("send GameManager OpenShareReward");
		Assert.Contains("url: http://share.example.com/reward?id=" + EzIds.deviceID, Do("click Canvas/ShareRewardPanel/InnerPanel/Share"));
		Assert.False(Panel.IsOpened("ShareRewardPanel"));
		// "show Canvas" prints the active scene, which is read after each switch and wait.
		Assert.Contains("scene: Shop", Do("send GameManager SwitchScene Shop", "wait 1", "show Canvas"));
		Assert.Contains("scene: Game", Do("send GameManager LoadTargetScene", "wait 1", "show Canvas"));
	}
}
