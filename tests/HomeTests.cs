/*
 * Starts the game at Splash or Home and checks what Home shows and does: the nickname field and
 * where its name comes from, the passwords typed as nicknames that set the brave and treasure
 * modes, the Rank, Rate, Share and Sound buttons and Escape, and the Chinese texts, art and names
 * chosen through UNITY_LANGUAGE. Stored prefs are seeded by writing the JSON prefs file before the
 * program starts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The nickname and modes, Home's buttons, the splash, languages.
public class HomeTests : Play
{
	[Fact]
	public void SplashHandsOverToHome()
	{
		string shown = Start("Splash") + Do("show");
		Assert.Contains("scene: Home", shown);
		Assert.DoesNotContain("SplashController", shown);
	}

	[Fact]
	public void TypedNameIsStoredAndPasswordsSetBraveAndTreasureModes()
	{
		Start();
		UnityEngine.Random.InitState(1);
		Do("type Canvas/Nickname Bob");
		Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
		// A password typed as the nickname picks the mode but, as the last assert shows, does not
		// replace the stored name.
		Do("type Canvas/Nickname brave123", "click Canvas/Play");
		string shown = Do("wait 0.5", "show Canvas");
		Assert.Contains("text=\"Brave mode: every snake has a cannon!\"", shown);
		Do("wait 1");
		var snakes = Find("Snakes").transform;
		// Brave mode fills the arena up to maxSnakes, and every snake except the player has a
		// cannon.
		Assert.Equal(GameManager.instance.maxSnakes, snakes.childCount);
		for (int i = 0; i < snakes.childCount; i++) {
			var snake = snakes.GetChild(i).GetComponent<Snake>();
			Assert.True(snake.isPlayer || snake.skill is SkillCannon, snake.name);
		}
		Do("click Canvas/Home", "wait 1", "type Canvas/Nickname treasure123", "click Canvas/Play");
		Assert.Contains("text=\"Treasure mode: the food is coins!\"", Do("wait 0.5", "show Canvas"));
		int coins = GameManager.instance.playerCoins;
		var game = GameController.GetInstance();
		// Food placed at the head is eaten within 0.3 s; in treasure mode it shows a coin hint
		// first, and the coins are added only after it.
		game.CreateFood(game.player.head.transform.position, 1, Color.white);
		Assert.Contains("CoinHint(Clone)/Coin", Do("wait 0.3", "show Canvas/CoinPanel"));
		Assert.Equal(coins, GameManager.instance.playerCoins);
		Do("wait 1");
		Assert.True(GameManager.instance.playerCoins > coins);
		Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
	}

	[Theory]
	[InlineData(null, null, "^Guest[1-9][0-9]{8}$")]
	[InlineData("Alice", null, "^Alice$")]
	[InlineData(null, "Sam", "^Sam$")]
	[InlineData("Alice", "Sam", "^Alice$")]
	public void TheFieldShowsTheStoredNameElseTheSignedInUserElseAGuest(string stored, string user, string name)
	{
		if (stored != null) {
			// The file is written before Program.Start, so the stored name is there at launch.
			File.WriteAllText(prefsPath, "{\"strings\": {\"PlayerName\": \"" + stored + "\"}}");
		}
		// Unlike Start, this does not wait, so the sign-in below happens before any time passes.
		Program.Start("Splash");
		if (user != null) {
			Social.SignIn(user);
		}
		// A stored name comes before the signed-in user; with neither, a "Guest" name with nine
		// digits, the first not zero, is both shown and stored.
		Assert.Matches("Canvas/Nickname \\(0, 0\\) text=\"" + name.Trim('^', '$') + "\"", Do("wait 1", "show Canvas/Nickname"));
		Assert.Matches(name, PlayerPrefs.GetString("PlayerName"));
	}

	[Fact]
	public void HomeButtonsRankRateShareSoundAndEscape()
	{
		Start();
		Social.ReportScore(12, "LEADERBOARD_SCORE_ID", null);
		Assert.Contains("LEADERBOARD_SCORE_ID: 12", Do("click Canvas/Rank"));
		Do("click Canvas/Rate");
		// openedUrls[^1] is the last URL opened, the one from the Rate click.
		Assert.Equal(EzRemoteConfig.rateUrl, Engine.openedUrls[^1]);
		Assert.Contains("[Share] text: " + EzRemoteConfig.shareAppText + " url: " + EzRemoteConfig.shareAppUrl, Do("click Canvas/Share"));
		var audio = GameManager.instance.GetComponent<AudioSource>();
		Assert.Contains("sprite=sound_off ", Do("click Canvas/Sound", "show Canvas/Sound"));
		Assert.True(audio.mute);
		Assert.Contains("sprite=sound_on ", Do("click Canvas/Sound", "show Canvas/Sound"));
		Assert.False(audio.mute);
		Do("tap Escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ChineseSystemLanguageGivesChineseTextsNamesArtAndImageShare()
	{
		// Set before Start so it applies from launch; the Play constructor sets it back to English
		// for the next test.
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "ChineseSimplified");
		string image = Path.Combine(Engine.resourcesPath, "Sprites", "coin.png");
		Config("\"shareAppImage\": \"" + image + "\"");
		Start();
		string shown = Do("show Canvas");
		Assert.Matches("Nickname \\(0, 0\\) text=\"游客[0-9]{9}\"", shown);
		Assert.Contains("Sound (0, 0) sprite=sound_on_cn ", shown);
		// With an image configured, Share sends the cached copy of the file, and the text and URL
		// follow each other with no separator.
		Assert.Contains("[Share] image: " + EzImageLoader.GetCachedFile(image) + " text: " + EzRemoteConfig.shareAppText + EzRemoteConfig.shareAppUrl, Do("click Canvas/Share"));
		Assert.Contains("text=\"Coins不足\"", Do("send GameManager OpenNotEnoughCoin", "wait 0.1", "show Canvas/NotEnoughCoin"));
		Do("click Canvas/Play", "wait 1");
		var snakes = Find("Snakes").transform;
		// Every snake after the first has a name made only of CJK ideographs.
		for (int i = 1; i < snakes.childCount; i++) {
			Assert.Matches("^\\p{IsCJKUnifiedIdeographs}+$", snakes.GetChild(i).name);
		}
		Assert.Contains("text=\"寻宝模式", Do("click Canvas/Home", "wait 1", "type Canvas/Nickname treasure123", "click Canvas/Play", "wait 0.5", "show Canvas"));
	}

	[Fact]
	public void TraditionalChineseGetsTheChineseSoundArt()
	{
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "ChineseTraditional");
		Start();
		Assert.Contains("sprite=sound_off_cn ", Do("click Canvas/Sound", "show Canvas/Sound"));
		Do("click Canvas/Sound");
	}
}
