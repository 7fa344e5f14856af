/*
 * A singleton MonoBehaviour that survives scene loads and holds game-wide tuning values, loaded
 * resources and player progress. Awake does the setup once, for the first instance only. It loads
 * prefabs, skin sprites and skin configs, checks the references, then reads player data, so every
 * lookup by skin or skill name depends on that order. Coins, skins, skills, best scores and flags
 * are written to PlayerPrefs when they change through these methods. Game over runs the revive,
 * rate and interstitial-ad checks through nested callbacks before GameController takes over.
 * Remote config values drive the promo, rating, ad and share flows, and app pause/resume timing
 * decides whether a rating counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later GameManager that wakes while this is set destroys its own
	/// GameObject, so only one keeps running.
	/// </summary>
	public static GameManager instance;
	public bool debug = true;
	public bool clearPrefs;
	public bool debugAI = false;
	public bool playerOnly = false;
	public bool debugAds = false;
	public bool useNativeShare = false;
	public bool saveSkinConfigs = false;
	public bool invincible = false;
	/// <summary>
	/// When above zero, this replaces the stored coin balance in LoadPlayerData; it is only written
	/// to PlayerPrefs once a coin method saves the balance. Zero or -1 keeps the stored value.
	/// </summary>
	public int testCoins = -1;

	public AudioClip[] audioClips;
	public GameObject snakePrefab;
	public GameObject headPrefab;
	public GameObject bodyPrefab;
	public GameObject foodPrefab;
	public GameObject bulletPrefab;
	public GameObject loadingPanelPrefab;
	public GameObject toastPrefab;
	public GameObject coinHintPrefab;
	public GameObject killsHintPrefab;
	public GameObject comboHintPrefab;
	public Dictionary<string, GameObject> panelPrefabs;
	public int bestScore;
	public int bestKills;

	public SkillConfig[] skillConfigs;
	public SkinConfig[] skinConfigs;
	public TextAsset skinConfigsText;
	public Dictionary<string, GameObject> prefabs;
	/// <summary>
	/// Keyed by skin name and filled in LoadConfigs in skinConfigs order, with each Skin given its
	/// array index; a repeated name makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
	/// <summary>
	/// Holds sprites from the sheets "Skins/skin1" through "Skins/skinN", keyed by sprite name; two
	/// sprites with the same name in any sheets make Add throw.
	/// </summary>
	public Dictionary<string, Sprite> skinSprites = new Dictionary<string, Sprite>();
	public int skinSpriteSheets = 1;
	public TextAsset snakeNamesTextEN;
	public TextAsset snakeNamesTextCN;
	public string[] snakeNames { get; set; }
	public Color[] foodColors;

	public string playerName;
	/// <summary>
	/// Sentinel name that playerSkin resolves to a random unlocked skin. It is also the default
	/// SkinConfig name, which is why LoadPlayerData removes it from unlockedSkins.
	/// </summary>
	public const string RANDOM_SKIN = "random";
	public string playerSkinName = RANDOM_SKIN;
	/// <summary>
	/// With RANDOM_SKIN selected, each read picks again, so two reads in a row may return different
	/// skins; a name missing from skins throws KeyNotFoundException.
	/// </summary>
	public Skin playerSkin {
		get { return skins[playerSkinName == RANDOM_SKIN ? randomPlayerSkinName : playerSkinName]; }
	}
	public string randomPlayerSkinName {
		// The int Random.Range excludes its upper bound: with 4 unlocked skins the index is 0 to
		// 3. An empty list leaves no valid index.
		get { return unlockedSkins[UnityEngine.Random.Range(0, unlockedSkins.Count)]; }
	}
	public int playerSkillId;
	public SkillConfig playerSkill {
		get { return skillConfigs[playerSkillId]; }
	}
	public SkillConfig randomSkill {
		get { return skillConfigs[UnityEngine.Random.Range(0, skillConfigs.Length)]; }
	}
	public SkillConfig randomSkill2 {
		// Range(0, 2) returns 0 or 1, so only the first two skill configs can come from this.
		get { return skillConfigs[UnityEngine.Random.Range(0, 2)]; }
	}
	/// <summary>
	/// The base count plus one when skill 2 is unlocked: baseSneakCount 1 gives 2.
	/// </summary>
	public int maxSneakCount {
		get {
			int maxCount = baseSneakCount;
			if (IsSkillUnlocked(2)) {
				maxCount++;
			}
			return maxCount;
		}
	}
	/// <summary>
	/// baseCannonCount comes from the mode (0 in normal and treasure, maxSnakes in brave). In brave
	/// mode with the defaults and skill 1 unlocked this gives 9 + 1 = 10.
	/// </summary>
	public int maxCannonCount {
		get {
			int maxCount = baseCannonCount;
			if (IsSkillUnlocked(1)) {
				maxCount++;
			}
			return maxCount;
		}
	}
	/// <summary>
	/// Adds one for each of skills 1 and 2 that is unlocked: baseSmartCount 2 gives up to 4.
	/// </summary>
	public int maxSmartCount {
		get {
			int maxCount = baseSmartCount;
			if (IsSkillUnlocked(1)) {
				maxCount++;
			}
			if (IsSkillUnlocked(2)) {
				maxCount++;
			}
			return maxCount;
		}
	}
	public int playerCoins;
	public List<string> unlockedSkins;
	public Sprite foodSprite;
	public Sprite coinSprite;
	/// <summary>
	/// Also marks the game mode: 0 means normal or treasure, maxSnakes means brave (see the Is*Mode
	/// methods).
	/// </summary>
	public int baseCannonCount;

	/// <summary>
	/// Skin and skill names are used directly as PlayerPrefs keys for their unlock counters, so
	/// they share a key space with these constants.
	/// </summary>
	private const string PLAY_TIMES = "PLAY_TIMES";
	private const string PLAYER_NAME = "PlayerName";
	private const string PLAYER_SKIN = "PlayerSkin";
	private const string PLAYER_SKILL = "PlayerSkill";
	private const string PLAYER_COINS = "PlayerCoins";
	private const string PLAYER_RATED = "PlayerRated";
	private const string PLAYER_RATED_VERSION = "PlayerRatedVersion";
	private const string BEST_SCORE = "BestScore";
	private const string BEST_KILL = "BestKill";
	private const string NO_ADS = "NO_ADS";

	private AudioSource audioSource;

	// for interrupt game event
	public bool paused;
	public int gameOverCount;
	public string targetScene;

	/// <summary>
	/// Stored as the int 1 or 0; CheckAds needs both this and the remote noAds flag off before it
	/// shows an interstitial.
	/// </summary>
	public bool noAds {
		get {
			return PlayerPrefs.GetInt(NO_ADS, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(NO_ADS, value ? 1 : 0);
		}
	}

	/// <summary>
	/// Differs from idParams only in the query key (uid vs id). The promo URLs use this one and the
	/// share URLs use idParams.
	/// </summary>
	public string uidParams {
		get {
			return "?uid=" + EzIds.deviceID + "&package=" + EzIds.appID;
		}
	}

	public string idParams {
		get {
			return "?id=" + EzIds.deviceID + "&package=" + EzIds.appID;
		}
	}

	/// <summary>
	/// CheckRevive offers a revive only when a rewarded video is loaded or the player has at least
	/// this many coins.
	/// </summary>
	public int coinReviveCost {
		get {
			return EzRemoteConfig.adRewardAmount;
		}
	}

	public float coinConsumeInterval = 0.5f;
	public float coinItemWidth = 220f;
	public float skillConsumeInterval = 0.5f;
	public float skillItemWidth = 220f;
	public float skinItemWidth = 220f;
	public float skinItemHeight = 120f;
	public int numSkinColumns = 3;
	public int initUnlockSkins = 9;
	public float comboInterval = 10f;
	public Vector3 shadowOffset = new Vector3(0, -0.1f, 0);

	public int baseSneakCount = 1;
	public int baseSmartCount = 2;
	public float worldRadius = 16f;
	public float worldPadding = 1f;
	public int maxSnakes = 9;
	public int initLength = 5;
	public int maxLength = 105;
	public float moveSpeed = 4f;
	public float suckSpeed = 6f;
	public float rushScale = 2f;
	public float maxTurnAngle = 10f;
	public float minTurnAngle = 5f;
	public float initScale = 1f;
	public float maxScale = 2f;
	public float growSpeed = 0.01f;
	public float slowSpeed = 0.03f;
	public float shrinkSpeed = 0.1f;
	public float chargeScale = 1.1f;
	public float bodyWeight = 5f;
	public float probeDistance = 1f;
	public float probeDistanceScale = 0.5f;
	public float probeScale = 2f;
	public float radarScale = 6f;
	public float safeDistance = 0.3f;
	public float bornDistance = 5f;
	public float initTrackInterval = 0.08f;
	public float maxTrackInterval = 0.12f;
	public float scanInterval = 0.5f;
	public int maxFoodCount = 200;
	public float minFoodScale = 0.8f;
	public float maxFoodScale = 2.4f;
	public float corpseScale = 2.5f;
	public float scoreScale = 5f;
	public float bulletLifeTime = 10f;
	public float evadeTriesLimit = 3f;
	public float evadeTimeLimit = 2f;
	public float defendTimeLimit = 3f;
	public float defendFireInterval = 0.3f;
	public float killsGainCoinsRatio = 1f;
	public float scoreGainCoinsRatio = 0.01f;
	public Color sneakColor = new Color(1f, 1f, 1f, 0.5f);
	public int interstitialShowThreshold = 3;

	/// <summary>
	/// Order matters here. Localization comes before LoadConfigs, which reads the language.
	/// LoadConfigs may replace skinConfigs from JSON before ValidateConfig and LoadPlayerData read
	/// it, and it calls SetNormalMode, which needs foodPrefab.
	/// </summary>
	private void Awake() {
		if (instance != null) {
			if (instance != this) {
				Destroy(gameObject);
			}
		} else {
			// The debug flag switches all Debug logging on or off for the whole app.
			Debug.logger.logEnabled = debug;
			if (clearPrefs) {
				EzPrefs.DeleteAll();
			}

			Localization.Init();
			EzImageLoader.Init();
			StartCoroutine(EzRestApi.Post(promoRewardMarkUrl));
			StartCoroutine(EzRemoteConfig.Init(OnInitConfig));
			// Sized from whatever promoUrls holds now, so OnBackHome can index it before the
			// remote config callback runs; OnInitConfig allocates it again, which sets all counts
			// back to zero.
			promoCounts = new int[EzRemoteConfig.promoUrls.Length];

			// Keeps this object and all of its session state (counters, promo index, rate status)
			// across scene loads.
			DontDestroyOnLoad(gameObject);
			instance = this;
			LoadPrefabs();
			LoadSkins();
			LoadConfigs();
			ValidateConfig();
			LoadPlayerData();
			LoadPanelPrefabs();
			// After each async load of "Home" finishes, OnLoadScene runs OnBackHome.
			AddSceneAction("Home", OnBackHome);
			InitGooglePlayGameService();
			Application.targetFrameRate = 60;
		}
	}

	private void Start() {
		audioSource = GetComponent<AudioSource>();
	}

	public bool soundOn = true;

	/// <summary>
	/// Losing focus counts as a pause, while a resume only comes through OnApplicationPause(false);
	/// the two states are driven by different callbacks.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus) {
		Debug.Log("OnApplicationFocus: " + hasFocus);
		if (!hasFocus) {
			OnPause();
		}
	}

	private void OnApplicationPause(bool pauseStatus) {
		Debug.Log("OnApplicationPause: " + pauseStatus);
		if (!pauseStatus) {
			OnResume();
		}
	}

	/// <summary>
	/// UpdateRateStatus must see paused == false to finish a pending rating jump. Promo rewards are
	/// checked again on every return.
	/// </summary>
	private void OnResume() {
		paused = false;
		UpdateRateStatus();
		CheckPromoReward();
	}

	private void OnPause() {
		paused = true;
		UpdateRateStatus();
	}

	private void InitGooglePlayGameService() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	/// <summary>
	/// Runs as the callback of EzRemoteConfig.Init. Ad requests depend only on the remote noAds
	/// flag here. promoCounts is rebuilt to match the new promo list, and the upgrade panel opens
	/// only when online and on Home.
	/// </summary>
	private void OnInitConfig() {
		if (!EzRemoteConfig.noAds) {
			EzAds.rewardAmount = EzRemoteConfig.adRewardAmount;
			EzAds.RequestInterstitial();
			EzAds.RequestRewardedVideo();
		}

		promoCounts = new int[EzRemoteConfig.promoUrls.Length];
		StartCoroutine(EzImageLoader.CacheImages(EzRemoteConfig.promoImages));
		StartCoroutine(EzImageLoader.CacheImage(EzRemoteConfig.shareAppImage));
		StartCoroutine(EzImageLoader.CacheImage(EzRemoteConfig.shareScoreImage));

		if (EzRemoteConfig.online) {
			if (currentScene == "Home") {
				OpenUpgrade();
			}
		}
	}

	private void LoadPrefabs() {
		this.prefabs = new Dictionary<string, GameObject>();
		// Every GameObject under Resources/Prefabs, keyed by name; duplicate names throw.
		var prefabs = Resources.LoadAll<GameObject>("Prefabs");
		foreach (var prefab in prefabs) {
			this.prefabs.Add(prefab.name, prefab);
		}
	}

	private void LoadSkins() {
		for (int i = 1; i <= skinSpriteSheets; i++) {
			var sprites = Resources.LoadAll<Sprite>("Skins/skin" + i);
			foreach (var sprite in sprites) {
				skinSprites.Add(sprite.name, sprite);
			}
		}
	}

	private void LoadPanelPrefabs() {
		panelPrefabs = new Dictionary<string, GameObject>();
		var prefabs = Resources.LoadAll<GameObject>("Panels");
		foreach (var prefab in prefabs) {
			panelPrefabs.Add(prefab.name, prefab);
		}
	}

	/// <summary>
	/// In the editor with saveSkinConfigs set, the inspector array is written out as indented JSON
	/// and kept in use. Otherwise the array is replaced from skinConfigsText, so edits in the
	/// inspector have no effect in builds.
	/// </summary>
	private void LoadConfigs() {
		if (saveSkinConfigs &&
			(Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.WindowsEditor)) {
			// save skinConfigs
			var skinConfigs = new SkinConfigs();
			skinConfigs.skinConfigs = this.skinConfigs;
			var configs = JsonUtility.ToJson(skinConfigs, true);
			System.IO.File.WriteAllText(Application.dataPath + "/Resources/Texts/skinConfigs.txt", configs, System.Text.Encoding.UTF8);
		} else {
			// load skinConfigs
			var skinConfigs = JsonUtility.FromJson<SkinConfigs>(skinConfigsText.text);
			this.skinConfigs = skinConfigs.skinConfigs;
		}

		// A repeated skin name throws on Add, which stops the rest of Awake.
		for (int i = 0; i < skinConfigs.Length; i++) {
			var skin = new Skin(i, skinConfigs[i]);
			skins.Add(skin.name, skin);
		}
		// One snake name per line of the chosen text asset.
		if (Localization.GetLanguage() == "CN") {
			snakeNames = snakeNamesTextCN.text.Split('\n');
		} else {
			snakeNames = snakeNamesTextEN.text.Split('\n');
		}
		// Each launch starts in normal mode. This also resets the sprite on the shared food
		// prefab, which every later food instance copies.
		SetNormalMode();
	}

	/// <summary>
	/// LoadPlayerData adds one per launch of the first instance; CheckFreeTrial uses it modulo 3.
	/// </summary>
	public int playTimes {
		get {
			return PlayerPrefs.GetInt(PLAY_TIMES, 0);
		}
		set {
			PlayerPrefs.SetInt(PLAY_TIMES, value);
		}
	}

	/// <summary>
	/// Saved name, skin and skill fall back to their current inspector values. Any skin with cost 0
	/// is unlocked on the first run, including the default "random" entry, which is then removed
	/// from the list. Skill 0 is unlocked and selected when it isn't unlocked yet.
	/// </summary>
	private void LoadPlayerData() {
		playTimes++;
		bestScore = PlayerPrefs.GetInt(BEST_SCORE);
		bestKills = PlayerPrefs.GetInt(BEST_KILL);
		playerName = PlayerPrefs.GetString(PLAYER_NAME, playerName);
		// testCoins > 0 takes precedence over the stored balance.
		playerCoins = testCoins > 0 ? testCoins : PlayerPrefs.GetInt(PLAYER_COINS, 0);
		playerSkinName = PlayerPrefs.GetString(PLAYER_SKIN, playerSkinName);
		playerSkillId = PlayerPrefs.GetInt(PLAYER_SKILL, playerSkillId);

		foreach (var skin in skinConfigs) {
			if (IsSkinUnlocked(skin.name)) {
				unlockedSkins.Add(skin.name);
			} else if (skin.cost == 0) {
				UnlockSkin(skin.name);
			}
		}
		unlockedSkins.Remove(RANDOM_SKIN);
		// UnlockSkill also selects skill 0, so the saved selection is overridden only on the run
		// that first unlocks it.
		if (!IsSkillUnlocked(0)) {
			UnlockSkill(0);
		}

	}

	/// <summary>
	/// Only logs errors and warnings; loading carries on whatever it finds.
	/// </summary>
	private void ValidateConfig() {
		if (snakePrefab == null) {
			Debug.LogError("Not assign a snake prefab");
		}
		if (headPrefab == null) {
			Debug.LogError("Not assign a head prefab");
		}
		if (bodyPrefab == null) {
			Debug.LogError("Not assign a body prefab");
		}
		if (foodPrefab == null) {
			Debug.LogError("Not assign a food prefab");
		}
		if (skinConfigs.Length == 0) {
			Debug.LogError("Not assign any skin config");
		}
		if (skillConfigs.Length == 0) {
			Debug.LogError("Not assign any skill config");
		}
		if (foodColors.Length == 0) {
			Debug.LogWarning("No food colors will tint all foods with white color");
		}
	}

	public void OnToggleSound(bool on) {
		audioSource.mute = !on;
	}

	/// <summary>
	/// soundOn gates playback separately from the mute set by OnToggleSound. Index 1 is the clip
	/// the coin-reward handlers play.
	/// </summary>
	public void PlaySound(int index, float volumeScale = 1.0f) {
		if (soundOn) {
			audioSource.PlayOneShot(audioClips[index], volumeScale);
		}
	}

	/// <summary>
	/// The int Range excludes its upper bound, so the suffix is a nine-digit number from 123456789
	/// to 987654320, added after the localized "Guest" text.
	/// </summary>
	public void FixupPlayerName() {
		if (string.IsNullOrEmpty(playerName)) {
			playerName = Localization.GetText("Guest") + UnityEngine.Random.Range(123456789, 987654321);
			UpdatePlayerName(playerName);
		}
	}

	public void UpdatePlayerName(string name) {
		playerName = name;
		PlayerPrefs.SetString(PLAYER_NAME, playerName);
	}

	public void UpdatePlayerCoins(int coins) {
		playerCoins = coins;
		PlayerPrefs.SetInt(PLAYER_COINS, playerCoins);
	}

	public void GainCoins(int coins, string from = "") {
		playerCoins += coins;
		PlayerPrefs.SetInt(PLAYER_COINS, playerCoins);
	}

	/// <summary>
	/// Returns -1 and changes nothing when the balance is too low; otherwise it returns the new
	/// balance, which may be 0. Callers test &gt;= 0: 100 coins with a cost of 100 returns 0, which
	/// is a success.
	/// </summary>
	public int UseCoins(int coins) {
		if (playerCoins < coins) {
			return -1;
		}
		playerCoins -= coins;
		PlayerPrefs.SetInt(PLAYER_COINS, playerCoins);
		return playerCoins;
	}

	public bool IsSkinSelected(string name) {
		return playerSkinName == name;
	}

	public void SelectSkin(string name) {
		playerSkinName = name;
		PlayerPrefs.SetString(PLAYER_SKIN, playerSkinName);
	}

	/// <summary>
	/// The PlayerPrefs value under the skin's name is an unlock counter; any value above 0 means
	/// unlocked.
	/// </summary>
	public bool IsSkinUnlocked(string name) {
		return PlayerPrefs.GetInt(name, 0) > 0;
	}

	/// <summary>
	/// Adds one to the counter and appends the name even when it is already present, so the list
	/// can hold the same skin twice.
	/// </summary>
	public void UnlockSkin(string name) {
		PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + 1);
		unlockedSkins.Add(name);
	}

	/// <summary>
	/// Sets the counter to 0 and removes one occurrence of the name from the list.
	/// </summary>
	public void RelockSkin(string name) {
		PlayerPrefs.SetInt(name, 0);
		unlockedSkins.Remove(name);
	}

	/// <summary>
	/// An unknown name throws from the skins lookup. Coins are taken before the unlock, and a
	/// successful purchase also selects the skin.
	/// </summary>
	public bool BuySkin(string name) {
		var skin = skins[name];
		if (UseCoins(skin.cost) >= 0) {
			EzAnalytics.LogEvent("Coin", "Cost", "BuySkin", skin.cost);
			UnlockSkin(name);
			SelectSkin(name);
			return true;
		}
		return false;
	}

	/// <summary>
	/// True as soon as any locked skin's cost is within the current balance; unlocked skins are
	/// skipped.
	/// </summary>
	public bool CanAffordToSkin() {
		foreach (var skin in skinConfigs) {
			if (IsSkinUnlocked(skin.name)) {
				continue;
			}
			if (playerCoins >= skins[skin.name].cost) {
				return true;
			}
		}
		return false;
	}

	public bool IsSkillSelected(int index) {
		return playerSkillId == index;
	}

	public void SelectSkill(int index) {
		playerSkillId = index;
		PlayerPrefs.SetInt(PLAYER_SKILL, playerSkillId);
	}

	/// <summary>
	/// The unlock counter is keyed by the skill config's name, not its index.
	/// </summary>
	public bool IsSkillUnlocked(int index) {
		var skillName = skillConfigs[index].name;
		return PlayerPrefs.GetInt(skillName, 0) > 0;
	}

	/// <summary>
	/// Unlocking always selects the skill as well, and that selection is saved.
	/// </summary>
	public void UnlockSkill(int index) {
		var skill = skillConfigs[index];
		PlayerPrefs.SetInt(skill.name, PlayerPrefs.GetInt(skill.name, 0) + 1);
		SelectSkill(index);
	}

	public void RelockSkill(int index) {
		var skill = skillConfigs[index];
		PlayerPrefs.SetInt(skill.name, 0);
	}

	public bool BuySkill(int index) {
		var skill = skillConfigs[index];
		if (UseCoins(skill.cost) >= 0) {
			EzAnalytics.LogEvent("Coin", "Cost", "BuySkill", skill.cost);
			UnlockSkill(index);
			return true;
		}
		return false;
	}

	public bool CanAffordToSkill() {
		for (int i = 0; i < skillConfigs.Length; i++) {
			if (IsSkillUnlocked(i)) {
				continue;
			}
			if (playerCoins >= skillConfigs[i].cost) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Modes are read from two pieces of shared state, baseCannonCount and the food prefab's
	/// sprite, so they stay consistent only when changed through the Set*Mode methods.
	/// </summary>
	public bool IsNormalMode() {
		return baseCannonCount == 0 && foodPrefab.GetComponent<SpriteRenderer>().sprite == foodSprite;
	}

	/// <summary>
	/// Checks only the cannon count; SetBraveMode also restores the normal food sprite.
	/// </summary>
	public bool IsBraveMode() {
		return baseCannonCount == maxSnakes;
	}

	public bool IsTreasureMode() {
		return foodPrefab.GetComponent<SpriteRenderer>().sprite == coinSprite;
	}

	public void SetNormalMode() {
		baseCannonCount = 0;
		foodPrefab.GetComponent<SpriteRenderer>().sprite = foodSprite;
	}

	public void SetBraveMode() {
		baseCannonCount = maxSnakes;
		foodPrefab.GetComponent<SpriteRenderer>().sprite = foodSprite;
	}

	public void SetTreasureMode() {
		baseCannonCount = 0;
		foodPrefab.GetComponent<SpriteRenderer>().sprite = coinSprite;
	}

	// random world position
	public Vector2 RandomPosition() {
		var range = worldRadius - worldPadding;
		return new Vector2(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
	}

	// random food scale
	public float RandomFoodScale() {
		return UnityEngine.Random.Range(minFoodScale, maxFoodScale);
	}

	/// <summary>
	/// Falls back to white when no colors are set, matching the ValidateConfig warning.
	/// </summary>
	public Color RandomFoodColor() {
		if (foodColors.Length == 0) {
			return Color.white;
		}
		return foodColors[UnityEngine.Random.Range(0, foodColors.Length)];
	}

	/// <summary>
	/// Always logs analytics. Best score and best kills are checked on their own, and each is saved
	/// and reported to its leaderboard only when beaten. The coin-gain event uses kills as its
	/// value.
	/// </summary>
	public void UpdateScore(int rank, int score, int kills) {
		EzAnalytics.LogEvent("Rank", "GameOver", rank.ToString(), 0);
		EzAnalytics.LogEvent("Score", "GameOver", score.ToString(), 0);
		EzAnalytics.LogEvent("Kills", "GameOver", kills.ToString(), 0);
		EzAnalytics.LogEvent("Coin", "Gain", "FromGame", kills);

		if (bestScore < score) {
			bestScore = score;
			PlayerPrefs.SetInt(BEST_SCORE, bestScore);

			Social.ReportScore(bestScore, "LEADERBOARD_SCORE_ID", success => {
				Debug.Log("update score to leardboard score = " + bestScore);
			});
		}

		if (bestKills < kills) {
			bestKills = kills;
			PlayerPrefs.SetInt(BEST_KILL, bestKills);

			Social.ReportScore(bestKills, "LEADERBOARD_KILLS_ID", success => {
				Debug.Log("update kills to leardboard kills = " + bestKills);
			});
		}
	}

	/// <summary>
	/// Both reward handlers add coins, play clip 1 and log; they differ only in the analytics
	/// label.
	/// </summary>
	public void OnRewardedFromTaoLu(int coins) {
		GainCoins(coins);
		PlaySound(1);
		EzAnalytics.LogEvent("Coin", "Gain", "FromTask", coins);
	}

	public void OnGainedFromTaoLu(int coins) {
		GainCoins(coins);
		PlaySound(1);
		EzAnalytics.LogEvent("Coin", "Gain", "FromShare", coins);
	}

	public string currentScene {
		get {
			return SceneManager.GetActiveScene().name;
		}
	}

	public void LoadTargetScene() {
		LoadScene(targetScene);
	}

	/// <summary>
	/// Skips loading when the scene is already active, while LoadScene reloads it anyway.
	/// </summary>
	public void SwitchScene(string name) {
		if (currentScene != name) {
			LoadScene(name);
		}
	}

	/// <summary>
	/// Requests made while a load is in progress are dropped, not queued.
	/// </summary>
	public void LoadScene(string name) {
		if (!loadingScene) {
			StartCoroutine(LoadSceneAsync(name));
		}
	}

	private bool loadingScene;
	/// <summary>
	/// Analytics logging and the registered scene action run only after the new scene is active;
	/// the flag is cleared last.
	/// </summary>
	private IEnumerator LoadSceneAsync(string name) {
		loadingScene = true;
		yield return SceneManager.LoadSceneAsync(name);
		EzAnalytics.LogScreen(name);
		OnLoadScene(name);
		loadingScene = false;
	}

	Dictionary<string, Action> sceneActions = new Dictionary<string, Action>();
	/// <summary>
	/// The first action registered for a scene wins; later ones for the same name are ignored
	/// without warning.
	/// </summary>
	public void AddSceneAction(string name, Action action) {
		if (!sceneActions.ContainsKey(name)) {
			sceneActions.Add(name, action);
		}
	}

	private void OnLoadScene(string name) {
		if (sceneActions.ContainsKey(name)) {
			sceneActions[name]();
		}
	}

	public int backHomeTimes;
	public bool canRevive;
	private int reviveCount;

	/// <summary>
	/// The post-increment means the first return home counts: with promoInterval 3, promos are
	/// tried on returns 0, 3, 6 and so on. The loop moves past promos that have reached
	/// promoMaxCount. promoIndex only ever grows, so each promo runs out for the rest of the
	/// session.
	/// </summary>
	public void OnBackHome() {
		if (!EzRemoteConfig.noAds) {
			EzAds.RequestRewardedVideo();
		}
		if (EzRemoteConfig.online) {
			if (backHomeTimes++ % EzRemoteConfig.promoInterval == 0) {
				while(promoIndex < promoCounts.Length) {
					if (promoCount < EzRemoteConfig.promoMaxCount) {
						promoCount++;
						OpenPromo();
						break;
					} else {
						promoIndex++;
					}
				}
			}
		}
	}

	// call start for start game start event
	float gameStartTime;

	/// <summary>
	/// Realtime is used so pauses still count; revive and ad timing measure from this mark.
	/// </summary>
	public void OnGameStart() {
		EzAnalytics.LogEvent("Game", "Start", playerName, 0);
		gameStartTime = Time.realtimeSinceStartup;
	}

	public void ResetReviveCount() {
		reviveCount = 0;
	}

	// call game over for finish game over event
	// player => snake => gameOver => gameController => onGameOver
	public int gameOverTimes;
	/// <summary>
	/// Each step either opens a panel or calls next. A panel passes control on only on "Cancel", so
	/// an accepted revive ends the chain before GameController's game over.
	/// </summary>
	public void OnGameOver() {
		gameOverTimes++;
		CheckRevive(() => {
			CheckRate(() => {
				CheckAds(() => {
					GameController.GetInstance().GameOver();
				});
			});
		});
	}

	/// <summary>
	/// Requires revive enabled and a minimum play time. reviveMaxCount 0 means unlimited and skips
	/// the increment. Otherwise the counter grows on every check that gets this far, even if
	/// neither a video nor coins are available: with max 2, checks 0 and 1 pass and the third
	/// fails.
	/// </summary>
	public void CheckRevive(Action next = null) {
		if (canRevive && Time.realtimeSinceStartup - gameStartTime > EzRemoteConfig.reviveMinTime) {
			if (EzRemoteConfig.reviveMaxCount == 0 || reviveCount++ < EzRemoteConfig.reviveMaxCount) {
				if (EzAds.IsRewardedVideoLoaded() || playerCoins >= coinReviveCost) {
					OpenRevive(next);
					return;
				}
			}
		}
		if (next != null) {
			next();
		}
	}

	/// <summary>
	/// Only "Cancel" continues the chain; any other action leaves it to the panel.
	/// </summary>
	public void OpenRevive(Action next = null) {
		Panel.Open("RevivePanel", action => {
			if (action == "Cancel") {
				if (next != null) {
					next();
				}
			}
		});
	}
	// check ads to show interstitial ads
	public void CheckAds(Action next = null) {
		if (!noAds && !EzRemoteConfig.noAds) {
			if (EzAds.IsInterstitialLoaded()) {
				if (Time.realtimeSinceStartup - gameStartTime > EzRemoteConfig.adShowTimeInterval ||
                    (gameOverTimes >= EzRemoteConfig.adShowFirst &&
                    (gameOverTimes - EzRemoteConfig.adShowFirst) % EzRemoteConfig.adShowInterval == 0)) {
					gameStartTime = Time.realtimeSinceStartup;
					EzAds.ShowInterstitial(next);
					return;
				}
			}
		}
		if (next != null) {
			next();
		}
	}

	/// <summary>
	/// On iPhone the key is the app version, so a new version starts unrated; elsewhere it is the
	/// bundle ID, so one rating lasts.
	/// </summary>
	private string rateKey {
		get {
			return Application.platform == RuntimePlatform.IPhonePlayer ? Application.version : EzIds.bundleID;
		}
	}

	public bool rated {
		get {
			return EzPrefs.GetBool(rateKey);
		}
		set {
			EzPrefs.SetBool(rateKey, value);
		}
	}

	/// <summary>
	/// Rating jump state: GotoRate sets Jumping, losing focus moves it to Paused, and the next
	/// resume returns it to Resumed and judges the time spent away.
	/// </summary>
	enum JumpStatus {
		Resumed,
		Jumping,
		Paused,
	}

	JumpStatus rateStatus;
	float rateTime;
	int rateCount;
	Action onRateSucceeded;
	Action onRateFailed;

	/// <summary>
	/// With rateFirst 3 and rateInterval 2, game overs 3, 5, 7 qualify. rateCount is not saved, so
	/// the rateMaxCount cap applies per session.
	/// </summary>
	public void CheckRate(Action next = null) {
		if (!rated && EzRemoteConfig.online && rateCount < EzRemoteConfig.rateMaxCount &&
            gameOverTimes >= EzRemoteConfig.rateFirst && (gameOverTimes - EzRemoteConfig.rateFirst) % EzRemoteConfig.rateInterval == 0) {
			rateCount++;
			OpenRate(next);
		} else {
			if (next != null) {
				next();
			}
		}
	}

	/// <summary>
	/// With no rate URL the chain just continues; Android and other platforms use different panels.
	/// </summary>
	public void OpenRate(Action next = null) {
		if (string.IsNullOrEmpty(EzRemoteConfig.rateUrl)) {
			if (next != null) {
				next();
			}
		} else if (Application.platform == RuntimePlatform.Android) {
			Panel.Open("RatePanel", action => {
				if (action == "Cancel") {
					if (next != null) {
						next();
					}
				}
			});
		} else {
			Panel.Open("RateForRewardPanel", action => {
				if (action == "Cancel") {
					if (next != null) {
						next();
					}
				}
			});
		}
	}

	/// <summary>
	/// The callbacks are kept until UpdateRateStatus judges the result when the app comes back.
	/// </summary>
	public void GotoRate(Action onRateSucceeded = null, Action onRateFailed = null) {
		if (string.IsNullOrEmpty(EzRemoteConfig.rateUrl)) {
			return;
		}
		this.onRateSucceeded = onRateSucceeded;
		this.onRateFailed = onRateFailed;
		rateStatus = JumpStatus.Jumping;
		EzAnalytics.LogEvent("Rate", "Goto", "", 0);
		Application.OpenURL(EzRemoteConfig.rateUrl);
	}

	/// <summary>
	/// rateTime first holds the pause timestamp and then the time away. Paused at 100 s and back at
	/// 112 s gives 12; with rateMinTime 10 that counts as success, while a return quicker than
	/// rateMinTime counts as failure.
	/// </summary>
	private void UpdateRateStatus() {
		if (paused && rateStatus == JumpStatus.Jumping) {
			Debug.Log("Application paused for rating");
			rateStatus = JumpStatus.Paused;
			rateTime = Time.realtimeSinceStartup;
		} else if (!paused && rateStatus == JumpStatus.Paused) {
			rateStatus = JumpStatus.Resumed;
			rateTime = Time.realtimeSinceStartup - rateTime;
			Debug.Log("Application resumed from rating, use time: " + rateTime);
			if (rateTime < EzRemoteConfig.rateMinTime) {
				OnRateFailed();
			} else {
				OnRateSucceeded();
			}
		}
	}

	/// <summary>
	/// Saving rated stops CheckRate from asking again under the same rateKey.
	/// </summary>
	private void OnRateSucceeded() {
		rated = true;
		EzAnalytics.LogEvent("Rate", "Succeeded", "", 0);
		if (onRateSucceeded != null) {
			onRateSucceeded();
		}
	}

	private void OnRateFailed() {
		EzAnalytics.LogEvent("Rate", "Failed", "", 0);
		ShowToast(Localization.GetText("RateFailed"));
		if (onRateFailed != null) {
			onRateFailed();
		}
	}

	#region promotion

	const string promoApiUrl = "http://share.game.zalrimex.com/excitation";
	/// <summary>
	/// promoId, promoUrl and promoImage read the parallel remote arrays at promoIndex.
	/// </summary>
	public string promoId {
		get {
			return EzRemoteConfig.promoIds[promoIndex];
		}
	}

	public string promoUrl {
		get {
			return EzRemoteConfig.promoUrls[promoIndex];
		}
	}

	public string promoImage {
		get {
			return EzRemoteConfig.promoImages[promoIndex];
		}
	}

	// promoCounts[i] indicate how many times to show promo[i]
	int promoIndex;
	int[] promoCounts;
	/// <summary>
	/// Times the current promo has been shown this session; OnBackHome compares it with
	/// promoMaxCount.
	/// </summary>
	public int promoCount {
		get {
			return promoCounts[promoIndex];
		}
		set {
			promoCounts[promoIndex] = value;
		}
	}

	public string promoRewardUrl {
		get {
			// send the uid to check if the there is someone complete tasks
			return promoApiUrl + uidParams;
		}
	}

	/// <summary>
	/// Awake posts this once at startup.
	/// </summary>
	public string promoRewardMarkUrl {
		get {
			// mark sending device has reward complete task from target game
			return promoApiUrl + uidParams + "&type=setComplete";
		}
	}

	public void OpenPromo() {
		if (string.IsNullOrEmpty(promoUrl)) {
			return;
		}
		Panel.Open("PromoPanel");
	}

	/// <summary>
	/// Skips empty ids and ids already rewarded. Each request sends the MD5 of its id as topackage,
	/// and a completed result saves the id's flag so later checks skip it. targetId is declared
	/// inside the loop, so each callback keeps its own id.
	/// </summary>
	public void CheckPromoReward() {
		for (int i = 0; i < EzRemoteConfig.promoIds.Length; i++) {
			var targetId = EzRemoteConfig.promoIds[i];
			if (string.IsNullOrEmpty(targetId)) {
				continue;
			}
			if (EzPrefs.GetBool(targetId)) {
				continue;
			}
			StartCoroutine(EzRestApi.Get(promoRewardUrl + "&topackage=" + EzCrypto.MD5(targetId), json => {
				var data = JsonUtility.FromJson<PromoRewardData>(json);
				if (data.code == 0 && data.res.complete) {
					OnPromoRewardSucceeded(targetId);
				} else {
					OnPromoRewardFailed(targetId);
				}
			}));
		}
	}

	private void OnPromoRewardSucceeded(string targetId) {
		EzPrefs.SetBool(targetId, true);
		EzAnalytics.LogEvent("PromoReward", targetId, "Succeeded", 0);
	}

	private void OnPromoRewardFailed(string targetId) {
		EzAnalytics.LogEvent("PromoReward", targetId, "Failed", 0);
	}

	public void GotoPromo() {
		if (string.IsNullOrEmpty(promoUrl)) {
			return;
		}
		EzAnalytics.LogEvent("Promo", "Goto", promoId, 0);
		Application.OpenURL(promoUrl);
	}

	// this function is called by all promo, not only promoUrl but also listUrl
	// promoIndex should be given by user to notify server this complete status only for target app
	// so that open different app not affect the complete status
	public void GotoPromoReward(int index) {
		if (index >= EzRemoteConfig.promoIds.Length) {
			Debug.LogWarning("Invalid promo index: " + index);
			return;
		}
		var targetId = EzRemoteConfig.promoIds[index];
		var targetUrl = EzRemoteConfig.promoUrls[index];
		if (string.IsNullOrEmpty(targetId) || string.IsNullOrEmpty(targetUrl)) {
			return;
		}
		StartCoroutine(EzRestApi.Post(promoRewardUrl + "&topackage=" + EzCrypto.MD5(targetId), json => {
			var data = JsonUtility.FromJson<PromoRewardData>(json);
			if (data.code == 0 && data.res.complete) {
				OnPromoRewardSucceeded(targetId);
			} else {
				EzAnalytics.LogEvent("PromoReward", targetId, "Goto", 0);
				Application.OpenURL(targetUrl);
			}
		}));
	}
	#endregion
	#region upgrade
	[Serializable]
	public class SkillConfig {
		public string name;
		public int cost;
		public Sprite icon;
	}

	/// <summary>
	/// Serialized to and from JSON in LoadConfigs; an entry without a name falls back to
	/// RANDOM_SKIN.
	/// </summary>
	[Serializable]
	public class SkinConfig {
		public int type;
		public int cost;
		public int bodySpriteType;
		public string name = RANDOM_SKIN;
		public int bodySpriteCount = 1;
		public string hexColor = "FFFFFF";
		public string effect = "";
	}

	/// <summary>
	/// A wrapper object, because JsonUtility serializes an object at the top level rather than a
	/// bare array.
	/// </summary>
	public class SkinConfigs {
		public SkinConfig[] skinConfigs;
	}

	/// <summary>
	/// Opens the panel only when an upgrade URL is configured.
	/// </summary>
	public void OpenUpgrade() {
		if (string.IsNullOrEmpty(EzRemoteConfig.upgradeUrl)) {
			return;
		}
		Panel.Open("UpgradePanel");
	}

	public void GotoUpgrade() {
		if (string.IsNullOrEmpty(EzRemoteConfig.upgradeUrl)) {
			return;
		}
		EzAnalytics.LogEvent("Upgrade", "Goto", string.Empty, 0);
		Application.OpenURL(EzRemoteConfig.upgradeUrl);
	}
	#endregion
	#region promotion data
	[Serializable]
	public class PromoRewardResult {
		public bool complete;
	}

	/// <summary>
	/// Success means code 0 with res.complete set to true.
	/// </summary>
	[Serializable]
	public class PromoRewardData {
		public int code;
		public string msg;
		public PromoRewardResult res;
	}
	#endregion
	#region share
	/// <summary>
	/// Each share URL is the remote base, an optional "/check" or "/reset" path, then idParams.
	/// </summary>
	public string shareRewardUrl {
		get {
			return EzRemoteConfig.shareRewardUrl + idParams;
		}
	}
	public string shareRewardCheckUrl {
		get {
			return EzRemoteConfig.shareRewardUrl + "/check" + idParams;
		}
	}

	public string shareVirusUrl {
		get {
			return EzRemoteConfig.shareVirusUrl + idParams;
		}
	}
	public string shareVirusCheckUrl {
		get {
			return EzRemoteConfig.shareVirusUrl + "/check" + idParams;
		}
	}
	public string shareVirusResetUrl {
		get {
			return EzRemoteConfig.shareVirusUrl + "/reset" + idParams;
		}
	}

	/// <summary>
	/// Chinese users with a cached share image get the image with text and URL joined; everyone
	/// else gets text and URL passed separately.
	/// </summary>
	public void ShareApp() {
		EzAnalytics.LogEvent("ShareApp", "Goto", string.Empty, 0);
		var file = EzImageLoader.GetCachedFile(EzRemoteConfig.shareAppImage);
		if (Localization.GetLanguage() == "CN" && !string.IsNullOrEmpty(file)) {
			EzShareNative.ShareImage(file, EzRemoteConfig.shareAppText + EzRemoteConfig.shareAppUrl, Application.installerName);
		} else {
			EzShareNative.ShareText(EzRemoteConfig.shareAppText, EzRemoteConfig.shareAppUrl, Application.installerName);
		}
	}

	public void OpenShareReward() {
		if (string.IsNullOrEmpty(EzRemoteConfig.shareRewardUrl)) {
			return;
		}
		Panel.Open("ShareRewardPanel");
	}

	public void ShareReward() {
		EzAnalytics.LogEvent("ShareReward", "Goto", string.Empty, 0);
		EzShareNative.ShareText(EzRemoteConfig.shareRewardText, shareRewardUrl, Application.installerName);
	}

	public void OpenShareVirus() {
		if (string.IsNullOrEmpty(EzRemoteConfig.shareVirusUrl)) {
			return;
		}
		Panel.Open("ShareVirusPanel");
	}

	public void ShareVirus() {
		EzAnalytics.LogEvent("ShareVirus", "Goto", string.Empty, 0);
		EzShareNative.ShareText(EzRemoteConfig.shareVirusText, shareVirusUrl, Application.installerName);
	}

	[Serializable]
	public class ShareRewardData {
		public int code;
		public string msg;
	}

	[Serializable]
	public class ShareVirusData {
		public int code;
		public string msg;
		public ShareVirusResult res;
	}

	[Serializable]
	public class ShareVirusResult {
		public int total;
		public int today;
		public int gains;
	}

	public ShareVirusResult shareVirusResult = new ShareVirusResult();

	// check sharing status
	// called by panel onStatusChanged
	public void CheckShareResult() {
		if ( !string.IsNullOrEmpty(EzRemoteConfig.shareRewardUrl)) {
			StartCoroutine(EzRestApi.Get(shareRewardCheckUrl, json => {
				try {
					var data = JsonUtility.FromJson<ShareRewardData>(json);
					if (data.code == 0) {
						OnShareRewardSucceeded();
					}
				} catch (Exception e) {
					Debug.LogWarning("Check share reward error: " + e.Message);
				}
			}));
		}

		if ( !string.IsNullOrEmpty(EzRemoteConfig.shareVirusUrl)) {
			StartCoroutine(EzRestApi.Get(shareVirusCheckUrl, json => {
				try {
					var data = JsonUtility.FromJson<ShareVirusData>(json);
					if (data.code == 0) {
						// Stored before the reset so OnShareVirusSucceeded can read the gains.
						shareVirusResult = data.res;
						// Gains are credited only once the reset POST succeeds, so a failed reset
						// leaves them on the server for the next check rather than crediting them twice.
						StartCoroutine(EzRestApi.Post(shareVirusResetUrl, result => {
							if (JsonUtility.FromJson<ShareRewardData>(result).code == 0) {
								OnShareVirusSucceeded();
							}
						}));
					}
				} catch (Exception e) {
					Debug.LogWarning("Check share virus error: " + e.Message);
				}
			}));
		}
	}

	private void OnShareRewardSucceeded() {
		Debug.Log("gain skin from reward share");
	}

	/// <summary>
	/// Credits the gain count the server returned as coins.
	/// </summary>
	private void OnShareVirusSucceeded() {
		Debug.Log("gain coins from virus share: " + shareVirusResult.gains);
		// let server calculate
		GainCoins(shareVirusResult.gains, "ShareVirus");
	}
	#endregion
	public void OpenNotEnoughCoin() {
		Panel.Open("NotEnoughCoin");
	}

	/// <summary>
	/// Needs a GameObject named "Canvas" in the active scene; SetParent with false keeps the
	/// toast's local layout.
	/// </summary>
	public void ShowToast(string message) {
		var toastObj = Instantiate(instance.toastPrefab);
		var toast = toastObj.GetComponent<Toast>();
		toast.transform.SetParent(GameObject.Find("Canvas").transform, false);
		toast.Show(message);
	}

	#region free trial
	public int freeTrialSkillId = 2;
	public float maxFreeTrialTime = 60;
	// call ckeck after main panel show
	public bool CheckFreeTrial() {
		if (!freeTrialOpened && !IsSkillUnlocked(2)) {
			if (playTimes % 3 == 1) {
				if (gameOverTimes == 3 || Time.timeSinceLevelLoad > 60f) {
					OpenFreeTrial();
					return true;
				}
			}
		}
		return false;
	}

	public bool freeTrialOpened;
	public void OpenFreeTrial() {
		freeTrialOpened = true;
		Panel.Open("FreeTrialPanel");
	}
	#endregion
}
