/*
 * Runs Start twice to check the first launch, with a configured upgrade URL, and then that the
 * coins and nickname set in the first launch are still there in the second, where PLAY_TIMES rises
 * from 1 to 2.
 */
using UnityEngine;
using Xunit;

// Start-up, first and second launch.
public class StartupTests : Play
{
	[Fact]
	public void FirstLaunchUnlocksFreeSkinsAndSkillZeroAndASecondKeepsThePlayer()
	{
		// An upgradeUrl in the config makes the start-up show the upgrade panel titled "New
		// version".
		Config("\"upgradeUrl\": \"https://example.com/new\"");
		string log = Start();
		Assert.Contains("rewarded video loaded", log);
		Assert.Contains("Canvas/UpgradePanel/InnerPanel/Title (0, 0) text=\"New version\"", Do("show Canvas"));
		var gm = GameManager.instance;
		Assert.Equal(1, PlayerPrefs.GetInt("PLAY_TIMES"));
		Assert.Contains("green", gm.unlockedSkins);
		Assert.DoesNotContain("purple", gm.unlockedSkins);
		// The first launch leaves skill 0 both unlocked and selected.
		Assert.True(gm.IsSkillUnlocked(0) && gm.IsSkillSelected(0));
		gm.GainCoins(40);
		Do("type Canvas/Nickname Alice");
		Start();
		Assert.Equal(2, PlayerPrefs.GetInt("PLAY_TIMES"));
		Assert.Equal(40, GameManager.instance.playerCoins);
		Assert.Equal("Alice", GameManager.instance.playerName);
	}
}
