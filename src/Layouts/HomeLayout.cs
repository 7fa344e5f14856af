// The Home scene: GameManager with its inspector values, HomeController, and the home screen's buttons.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class HomeLayout
{
	/// <summary>
	/// The index of each name in this array is the PlaySound index of its clip.
	/// </summary>
	static readonly string[] sounds = { "kill", "coin", "gameover", "rush", "sneak", "cannon" };

	public static void Build()
	{
		var gameManager = Layouts.Root("GameManager");
		gameManager.AddComponent<AudioSource>();
		var manager = gameManager.AddComponent<GameManager>();
		manager.canRevive = true;
		// the scene LoadTargetScene loads, as the inspector sets it
		manager.targetScene = "Game";
		// a computer snake sneaks when a rival is this near: beyond the 0.6 at which heads and bodies touch
		manager.safeDistance = 1f;
		// These prefabs exist already, because Layouts.Register runs Prefabs.Build before any
		// scene is built.
		manager.snakePrefab = Prefabs.Snake;
		manager.headPrefab = Prefabs.Head;
		manager.bodyPrefab = Prefabs.Body;
		manager.foodPrefab = Prefabs.Food;
		manager.bulletPrefab = Prefabs.Bullet;
		manager.loadingPanelPrefab = Prefabs.LoadingPanel;
		manager.toastPrefab = Prefabs.Toast;
		manager.coinHintPrefab = Prefabs.CoinHint;
		manager.killsHintPrefab = Prefabs.KillsHint;
		manager.comboHintPrefab = Prefabs.ComboHint;
		// Skill costs are 0, 200 and 500 coins in list order; each icon is loaded from Sprites/.
		manager.skillConfigs = new[] {
			Skill("SkillRush", 0, "skill_rush"),
			Skill("SkillSneak", 200, "skill_sneak"),
			Skill("SkillCannon", 500, "skill_cannon"),
		};
		manager.skinConfigsText = Resources.Load<TextAsset>("Texts/skinConfigs");
		manager.snakeNamesTextEN = Resources.Load<TextAsset>("Texts/snakeNamesEN");
		manager.snakeNamesTextCN = Resources.Load<TextAsset>("Texts/snakeNamesCN");
		manager.foodColors = new[] { new Color(1, 0.3f, 0.3f), new Color(0.3f, 1, 0.3f), new Color(0.3f, 0.6f, 1), new Color(1, 0.9f, 0.2f), new Color(1, 0.5f, 1) };
		manager.foodSprite = Layouts.Sprite("food");
		manager.coinSprite = Layouts.Sprite("coin");
		// a clip for each PlaySound index: the six above, then one per combo from comboBaseIndex on
		var combo = Prefabs.ComboHint.GetComponent<ComboHint>();
		var clips = new List<AudioClip>();
		// The clip count is comboBaseIndex plus the number of combo keys. Indices below six use
		// the names above, and later ones use "combo" plus (i - comboBaseIndex + 1); with a base
		// of 6 and six keys, indices 6 to 11 load combo1 to combo6.
		for (int i = 0; i < combo.comboBaseIndex + combo.comboKeys.Length; i++) {
			clips.Add(Resources.Load<AudioClip>("Sounds/" + (i < sounds.Length ? sounds[i] : "combo" + (i - combo.comboBaseIndex + 1))));
		}
		manager.audioClips = clips.ToArray();

		var homeController = Layouts.Root("HomeController");
		var home = homeController.AddComponent<HomeController>();

		var canvas = Layouts.Root("Canvas", true);
		var nickname = Layouts.Add("Nickname", canvas);
		nickname.AddComponent<InputField>();
		nickname.AddComponent<InputNickname>();
		Layouts.Button("Play", canvas).gameObject.AddComponent<PlayButton>();
		Layouts.Button("Shop", canvas).gameObject.AddComponent<ShopButton>();
		// Rank and Sound get their Image next to the Button, which Layouts.Button does not add.
		var rank = Layouts.Add("Rank", canvas);
		rank.AddComponent<Image>();
		rank.AddComponent<Button>();
		rank.AddComponent<RankButton>();
		Layouts.Button("Rate", canvas).gameObject.AddComponent<RateButton>();
		Layouts.Button("Share", canvas).gameObject.AddComponent<ShareButton>();
		var sound = Layouts.Add("Sound", canvas);
		sound.AddComponent<Image>();
		sound.AddComponent<Button>();
		var soundButton = sound.AddComponent<SoundButton>();
		// The Sound button holds an on and an off sprite for each of the EN and CN sets.
		soundButton.onSpriteEN = Layouts.Sprite("sound_on");
		soundButton.offSpriteEN = Layouts.Sprite("sound_off");
		soundButton.onSpriteCN = Layouts.Sprite("sound_on_cn");
		soundButton.offSpriteCN = Layouts.Sprite("sound_off_cn");
		var reward = Layouts.Button("Reward", canvas);
		// The click calls ShowRewardedVideo by name on the HomeController, and the button object
		// is also kept in rewardButton.
		reward.onClick.AddPersistentListener(home, "ShowRewardedVideo");
		home.rewardButton = reward.gameObject;
	}

	static GameManager.SkillConfig Skill(string name, int cost, string icon)
	{
		// Builds one skill entry, loading its icon from Sprites/ by name.
		return new GameManager.SkillConfig { name = name, cost = cost, icon = Layouts.Sprite(icon) };
	}
}
