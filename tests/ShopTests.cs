/*
 * Tests that drive the shop through Do's command strings (clicks, waits, key taps, messages sent
 * to named objects) and then check GameManager state, PlayerPrefs and the active flags and texts
 * of UI objects found by path. Each test begins with Start, and coins usually come from sending
 * OnRewardedFromTaoLu with an amount before the shop opens. Some checks read the text that Do
 * returns instead of object state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop's skins and skills, coins; its click order, prices, grid and share gains.
public class ShopTests : Play
{
	/// <summary>
	/// Reads the first Text in the object's children, so a button's label can be read by the
	/// button's own path.
	/// </summary>
	string Text(string path)
	{
		return Find(path).GetComponentInChildren<Text>().text;
	}

	[Fact]
	public void SkinsAreSelectedBoughtOrEarnedAndTheRoundUsesTheBoughtOne()
	{
		Start();
		var gm = GameManager.instance;
		// Green is selected by a click alone, with no purchase, because the test expects it to be
		// owned already.
		Do("click Canvas/Shop", "wait 1", "click Canvas/Skins/green");
		Assert.True(gm.IsSkinSelected("green"));
		// With only 20 coins, purple opens NotEnoughCoin, and pressing that panel's button leaves
		// the balance at 20.
		Assert.Contains("NotEnoughCoin/Open", Do("click Canvas/Skins/purple", "click Canvas/NotEnoughCoin/InnerPanel/Button"));
		Assert.Equal(20, gm.playerCoins);
		// 20 + 500 = 520 coins, and buying purple brings that to 420, so purple costs 100.
		Do("send GameManager OnRewardedFromTaoLu 500", "click Canvas/Skins/purple", "wait 1");
		Assert.Equal(420, gm.playerCoins);
		Assert.True(gm.IsSkinUnlocked("purple") && gm.IsSkinSelected("purple"));
		Assert.True(Find("Canvas/Skins/purple/Selected").activeSelf);
		Do("tap Escape", "wait 1", "click Canvas/Play", "wait 1");
		// The round's player takes its head sprite from the skin bought in the shop.
		Assert.Equal("purple_head", GameController.GetInstance().player.head.sprite.name);
	}

	[Fact]
	public void SkillsAreBoughtAndTheRoundUsesTheSelectedOne()
	{
		Start();
		// 500 coins minus Sneak's price leaves the 300 checked below.
		Do("send GameManager OnRewardedFromTaoLu 500", "click Canvas/Shop", "wait 1", "click Canvas/Skills/SkillSneak", "wait 0.1");
		Assert.Equal("Sneak", Text("Canvas/Skills/SkillSneak/Icon/Name"));
		Assert.Equal(300, GameManager.instance.playerCoins);
		Assert.True(Find("Canvas/Skills/SkillSneak/Selected").activeSelf);
		// Rush was not bought here, yet it shows its HasOwn marker.
		Assert.True(Find("Canvas/Skills/SkillRush/HasOwn").activeSelf);
		Do("click Canvas/Home", "wait 1", "click Canvas/Play", "wait 1");
		Assert.IsType<SkillSneak>(GameController.GetInstance().player.skill);
	}

	[Fact]
	public void CoinsEaseAndComeFromVideosRatingAndTheHomeReward()
	{
		Start();
		var gm = GameManager.instance;
		Assert.True(Find("Canvas/Reward").activeSelf);
		Do("click Canvas/Reward", "wait 0.1");
		Assert.Equal(20, gm.playerCoins);
		Assert.False(Find("Canvas/Reward").activeSelf);
		Do("click Canvas/Shop", "wait 1", "send GameManager OnRewardedFromTaoLu 100", "wait 0.2");
		// The displayed balance eases from 20 toward 120, so 0.2 s after the reward it is
		// somewhere strictly between them.
		Assert.InRange(int.Parse(Text("Canvas/Coins")), 21, 119);
		Do("click Canvas/CoinVideo", "wait 0.1");
		// The first video click shows the VideoNoTLoad toast; two seconds later the label has
		// settled on the full 120.
		Assert.Equal(Localization.GetText("VideoNoTLoad"), Text("Canvas/Toast(Clone)"));
		Do("wait 2");
		Assert.Equal("120", Text("Canvas/Coins"));
		Do("click Canvas/Home", "wait 1", "click Canvas/Shop", "wait 1", "click Canvas/CoinVideo");
		// After going home and back, the video click credits 20 coins: 120 to 140.
		Assert.Equal(140, gm.playerCoins);
		// Returning after 3 s away counts as a failed rating; 20 s away credits 10 coins (140 to
		// 150) and hides CoinRate.
		Do("wait 2", "click Canvas/CoinRate", "away 3", "wait 0.1");
		Assert.Equal(Localization.GetText("RateFailed"), Text("Canvas/Toast(Clone)"));
		Do("click Canvas/CoinRate", "away 20", "wait 0.1");
		Assert.Equal(150, gm.playerCoins);
		Assert.False(Find("Canvas/CoinRate").activeSelf);
		Do("click Canvas/CoinShare", "wait 0.1");
		Assert.Equal("Invite friends", Text("Canvas/ShareVirusPanel/InnerPanel/Title"));
		// The share call is checked through the log line that carries the text and the share URL.
		Assert.Contains("[Share] text: Play Snake with me:  url: " + gm.shareVirusUrl, Do("click Canvas/ShareVirusPanel/InnerPanel/Share"));
	}

	// select if owned, else buy when the coins cover the cost (to the last coin), else billing for
	// the cannon, else NotEnoughCoin
	[Theory]
	[InlineData("Skins/purple", 99)]
	[InlineData("Skins/purple", 100)]
	[InlineData("Skills/SkillSneak", 199)]
	[InlineData("Skills/SkillSneak", 200)]
	[InlineData("Skills/SkillCannon", 499)]
	[InlineData("Skills/SkillCannon", 500)]
	public void ALockedItemIsBoughtOnlyWhenTheCoinsCoverIt(string item, int coins)
	{
		Start();
		Do("send GameManager OnRewardedFromTaoLu " + coins, "click Canvas/Shop", "wait 1");
		string log = Do("click Canvas/" + item, "wait 0.1");
		// Every price used (100, 200, 500) is a multiple of 100, and each short case is one coin
		// below its price, so divisibility tells the two apart: 500 is bought and 499 is not.
		bool bought = coins % 100 == 0, cannon = item.EndsWith("Cannon");
		Assert.Equal(bought ? 0 : coins, GameManager.instance.playerCoins);
		Assert.Equal(bought, Find("Canvas/" + item + "/Selected").activeSelf);
		Assert.Equal(!bought, Find("Canvas/" + item + "/Coin").activeSelf);
		// A short balance opens NotEnoughCoin for any item except the cannon, which goes to
		// billing instead.
		Assert.Equal(!bought && !cannon, Panel.IsOpened("NotEnoughCoin"));
		Assert.Equal(!bought && cannon, log.Contains("[Purchase] skill_cannon: unpaid"));
	}

	[Fact]
	public void OwnedItemsAreSelectedNotBoughtAgainAndALaunchUnlocksNothingTwice()
	{
		Start();
		var gm = GameManager.instance;
		Do("send GameManager OnRewardedFromTaoLu 1000", "click Canvas/Shop", "wait 1");
		Do("click Canvas/Skins/purple", "click Canvas/Skills/SkillSneak", "click Canvas/Skins/green", "click Canvas/Skills/SkillRush");
		Do("click Canvas/Skins/purple", "click Canvas/Skills/SkillSneak");
		// 1000 - 100 (purple) - 200 (Sneak) = 700, so green, Rush and the repeat clicks cost
		// nothing.
		Assert.Equal(700, gm.playerCoins);
		Assert.True(gm.IsSkinSelected("purple") && gm.IsSkillSelected(1));
		Assert.Equal(1, PlayerPrefs.GetInt("purple"));
		Assert.Equal(1, PlayerPrefs.GetInt("SkillSneak"));
		// Assert.Single with a value requires exactly one element equal to "purple", so a repeat
		// click does not add it twice.
		Assert.Single(gm.unlockedSkins, "purple");
		// A second Start stands in for a relaunch and must keep the unlock flags, the unlocked
		// list and the selections unchanged.
		Start();
		gm = GameManager.instance;
		Assert.Equal(1, PlayerPrefs.GetInt("green"));
		Assert.Equal(1, PlayerPrefs.GetInt("SkillRush"));
		Assert.Single(gm.unlockedSkins, "purple");
		Assert.True(gm.IsSkinSelected("purple") && gm.IsSkillSelected(1));
	}

	[Fact]
	public void SkinGridPlacesItemsByColumnsAndGrowsARowAtATime()
	{
		Start();
		Do("click Canvas/Shop", "wait 1");
		var star = Find("Canvas/Skins/star").transform.localPosition;
		// Star's expected position and the container's 480 height pin down the column layout and
		// the row-sized growth.
		Assert.Equal((220f, -360f), (star.x, star.y));
		Assert.Equal(480, Find("Canvas/Skins").GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal("1500", Text("Canvas/Skins/star/Coin/Cost"));
	}

	[Fact]
	public void ShareGainsAreCreditedOnceAndLaterVisitsOnlyTheirOwn()
	{
		Start();
		string visit = "send EzRestApi RecordVisit http://share.example.com/virus";
		// Two visits recorded before the shop opens credit one coin each.
		Do(visit, visit, "click Canvas/Shop", "wait 1");
		Assert.Equal(2, GameManager.instance.playerCoins);
		Do("click Canvas/Home", "wait 1", visit, "click Canvas/Shop", "wait 1", "click Canvas/CoinShare", "wait 0.1");
		// A third visit after going home raises the total to 3, and the share panel's Total field
		// shows the same 3.
		Assert.Equal(3, GameManager.instance.playerCoins);
		Assert.Equal("3", Find("Canvas/ShareVirusPanel/InnerPanel/Total/Value").GetComponent<InputField>().text);
		Do("click Canvas/Home", "wait 1", "click Canvas/Shop", "wait 1");
		// Opening the shop again with no new visits adds nothing.
		Assert.Equal(3, GameManager.instance.playerCoins);
	}
}
