/*
 * Plays whole rounds through the Play harness and checks what follows a death: the revive offer
 * paid for by video or coins, the game over panel with its score count-up and buttons, the
 * cadences of the rate prompt and the interstitial, and the free trial of a locked skill. Begin
 * writes a remote config, runs one or more launches and seeds Random. Die steers the player into
 * the border and returns the log. Each test then clicks panels and reads GameManager, the player
 * and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Game over (revive, rate, interstitial, GameOverPanel), free trial, pause and resume.
public class GameOverTests : Play
{
	GameManager gm;

	void Begin(string config, int launches = 1)
	{
		Config(config);
		// Each extra Start is another launch with the same saved prefs, which the ad, rate and
		// free-trial rules count.
		for (int i = 0; i < launches; i++) {
			Start();
		}
		// Read after the last launch, so it is the instance the test plays against.
		gm = GameManager.instance;
		gm.playerOnly = true;
		// A fixed seed makes spawns and timings repeat from run to run.
		Random.InitState(5);
	}

	// steers the player into a border; returns what was printed until just after the death
	string Die()
	{
		var p = GameController.GetInstance().player;
		// Full right stick. The first loop waits up to 10 s (100 × 0.1) for the player to be
		// alive, the second up to 20 s (100 × 0.2) for it to die, and one more step lets the
		// panels open.
		string log = Do("axis 1 0");
		for (int i = 0; i < 100 && !p.alive; i++) log += Do("wait 0.1");
		for (int i = 0; i < 100 && p.alive; i++) log += Do("wait 0.2");
		return log + Do("wait 0.1");
	}

	bool Opened(string panel) => Panel.IsOpened(panel);

	[Fact]
	public void CoinReviveThenGameOverCountsUpSavesTheBestAndKeepsBillingUnpaid()
	{
		// reviveMinTime 0 lets a revive be offered at once, and rateFirst 99 keeps the rate prompt
		// out of these few game overs.
		Begin("\"reviveMinTime\": 0, \"rateFirst\": 99");
		gm.GainCoins(30);
		Do("click Canvas/Play", "wait 1");
		Die();
		Do("click Canvas/RevivePanel/CoinRelive");
		// 30 coins less the coin revive leaves 10, so a coin revive costs 20; the theory below
		// uses 20 and 19 coins around that cost.
		Assert.Equal(10, gm.playerCoins);
		var p = GameController.GetInstance().player;
		Assert.True(p.alive && !Opened("RevivePanel"));
		p.score = 300;
		string log = Die();
		Assert.True(Opened("GameOverPanel") && !Opened("RevivePanel"));
		var score = Find("Canvas/GameOverPanel/Score").GetComponent<UnityEngine.UI.Text>();
		Do("wait 0.5");
		// Half a second in, the score is still counting up, so it lies between 1 and 299.
		Assert.InRange(int.Parse(score.text), 1, p.score - 1);
		Do("wait 1");
		Assert.Equal(p.score.ToString(), score.text);
		Assert.Equal(p.score, PlayerPrefs.GetInt("BestScore"));
		Assert.Contains("report score " + p.score + " to LEADERBOARD_SCORE_ID", log);
		// Billing reports unpaid here, so the purchase leaves noAds false.
		Assert.Contains("no_ads: unpaid", Do("click Canvas/GameOverPanel/NoAds"));
		Assert.False(gm.noAds);
		Assert.Contains("[Share]", Do("click Canvas/GameOverPanel/Share"));
		Do("click Canvas/GameOverPanel/Home", "wait 1");
		Assert.Contains("scene: Home", Do("show Canvas"));
	}

	[Fact]
	public void ReplayRebornsThePlayerWithTheBodySpritesGrowingGave()
	{
		Begin("\"reviveMinTime\": 1000, \"rateFirst\": 99");
		gm.SelectSkin("orange");
		Do("click Canvas/Play", "wait 0.1");
		var p = GameController.GetInstance().player;
		// Sprite names of every body in order, compared before the death and after the replay.
		string Sprites() => string.Join(" ", p.GetComponentsInChildren<Body>().Select(b => b.sprite.name));
		string grown = Sprites();
		Die();
		Do("click Canvas/GameOverPanel/Replay", "wait 0.1");
		Assert.Equal(grown, Sprites());
	}

	// after a video revive the video is gone: coins must cover the cost, within the max count
	[Theory]
	[InlineData(0, 20, true)]
	[InlineData(0, 19, false)]
	[InlineData(1, 20, false)]
	public void ReviveNeedsVideoOrCoinsWithinMaxCount(int maxCount, int coins, bool offered)
	{
		// With reviveMaxCount 0, 20 coins give a second offer and 19 do not; with reviveMaxCount 1
		// the video revive has used the count, so even 20 coins give no offer.
		Begin("\"reviveMinTime\": 0, \"rateFirst\": 99, \"reviveMaxCount\": " + maxCount);
		Do("click Canvas/Play", "wait 1");
		Die();
		Do("click Canvas/RevivePanel/VideoRelive");
		Assert.True(GameController.GetInstance().player.alive);
		gm.GainCoins(coins);
		Die();
		Assert.Equal(offered, Opened("RevivePanel"));
		Assert.Equal(!offered, Opened("GameOverPanel"));
	}

	[Fact]
	public void ReviveMinTimeCountsFromTheRoundStart()
	{
		Begin("\"reviveMinTime\": 12, \"rateFirst\": 99");
		// The 20 s are spent on Home before Play; the round itself lasts less than 12 s, so no
		// revive is offered.
		Do("wait 20", "click Canvas/Play", "wait 0.5");
		Die();
		Assert.False(Opened("RevivePanel"));
		Assert.True(Opened("GameOverPanel"));
	}

	[Fact]
	public void CancelledReviveGoesOnToGameOverAndTheNextRoundMayReviveAgain()
	{
		Begin("\"reviveMinTime\": 0, \"rateFirst\": 99");
		Do("click Canvas/Play", "wait 1");
		Die();
		Assert.True(Opened("RevivePanel"));
		// Leaving the revive panel unanswered for 6 s cancels it.
		Do("wait 6");
		Assert.True(Opened("GameOverPanel") && !Opened("RevivePanel"));
		Do("click Canvas/GameOverPanel/Home", "wait 1", "click Canvas/Play", "wait 1");
		Die();
		Assert.True(Opened("RevivePanel"));
	}

	[Fact]
	public void RatePromptAndInterstitialFollowTheirCadences()
	{
		// With rateFirst 2, rateInterval 2 and rateMaxCount 1, the prompt shows only at the second
		// game over; with adShowFirst 3 and adShowInterval 2, interstitials show at the third and
		// fifth, giving "2" and "35".
		Begin("\"reviveMinTime\": 1000, \"rateFirst\": 2, \"rateInterval\": 2, \"rateMaxCount\": 1, \"adShowFirst\": 3, \"adShowInterval\": 2", 2);
		Do("click Canvas/Play", "wait 1");
		string rates = "", ads = "";
		for (int n = 1; n <= 5; n++) {
			string log = Die();
			if (Opened("RateForRewardPanel")) {
				rates += n;
				// Output from closing the prompt is added to this game over's log before the
				// interstitial check.
				log += Do("click Canvas/RateForRewardPanel/InnerPanel/Close");
			}
			if (log.Contains("showing interstitial")) ads += n;
			Assert.True(Opened("GameOverPanel"));
			Do("click Canvas/GameOverPanel/Replay");
		}
		Assert.Equal("2", rates);
		Assert.Equal("35", ads);
	}

	// the time away decides a pending rating (also RateForRewardPanel's)
	[Theory]
	[InlineData(15, true)]
	[InlineData(3, false)]
	public void TimeAwayDecidesARating(int away, bool rated)
	{
		// rateFirst 1 opens the rate prompt at the first game over.
		Begin("\"reviveMinTime\": 1000, \"rateFirst\": 1");
		Do("click Canvas/Play", "wait 1");
		Die();
		Assert.Contains("OpenURL: https://play.google.com", Do("click Canvas/RateForRewardPanel/InnerPanel/Rate"));
		// 15 s away counts as a finished rating that unlocks and selects the star skin; 3 s logs
		// "Rating not finished" instead.
		string log = Do("away " + away, "show Canvas");
		Assert.Equal(rated, gm.rated);
		Assert.Equal(rated, gm.unlockedSkins.Contains("star") && gm.playerSkinName == "star");
		Assert.Equal(!rated, log.Contains("Rating not finished"));
		if (rated) {
			Do("click Canvas/RateSuccessPanel/InnerPanel/OK");
		}
		Assert.True(Opened("GameOverPanel"));
	}

	[Fact]
	public void FreeTrialAfterTheThirdGameOverEndsWithUnpaidBillingAndTheOwnSkill()
	{
		Begin("\"reviveMinTime\": 1000, \"rateFirst\": 99");
		Do("click Canvas/Play", "wait 1");
		for (int n = 1; n <= 3; n++) {
			Die();
			Do("click Canvas/GameOverPanel/Replay");
		}
		// The offer follows the third game over of the first launch.
		Assert.True(Opened("FreeTrialPanel"));
		Do("click Canvas/FreeTrialPanel/InnerPanel/Try", "wait 0.1");
		var p = GameController.GetInstance().player;
		Assert.IsType<SkillCannon>(p.skill);
		Die();
		Do("click Canvas/GameOverPanel/Replay");
		Die();
		// The second game over under the trial ends it.
		Assert.True(Opened("FreeTrialEndsPanel"));
		Assert.Contains("purchase trial skill cannon failed", Do("click Canvas/FreeTrialEndsPanel/InnerPanel/Buy"));
		Assert.False(gm.IsSkillUnlocked(2));
		Do("click Canvas/FreeTrialEndsPanel/InnerPanel/Close");
		// After the failed purchase, closing the panel puts the rush skill back.
		Assert.IsType<SkillRush>(p.skill);
		Assert.True(Opened("GameOverPanel"));
	}

	// launches 1, 4, 7... with skill 2 locked, and the third game over or 60 s in the scene (time away is not)
	[Theory]
	[InlineData(1, false, "wait 61", true)]
	[InlineData(2, false, "wait 61", false)]
	[InlineData(1, true, "wait 61", false)]
	[InlineData(1, false, "away 61", false)]
	public void FreeTrialNeedsItsLaunchLockedSkillAndTime(int launches, bool unlocked, string wait, bool offered)
	{
		// Only the first case meets every condition; spending 61 s away instead of waiting in the
		// scene gives no offer.
		Begin("\"reviveMinTime\": 1000, \"rateFirst\": 99", launches);
		if (unlocked) gm.UnlockSkill(2);
		Do("click Canvas/Play", "wait 1");
		Die();
		Do(wait, "click Canvas/GameOverPanel/Replay");
		Assert.Equal(offered, Opened("FreeTrialPanel"));
	}
}
