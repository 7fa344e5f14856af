/*
 * Runs one round of the snake game: Start resolves layers and scene parents, spawns the player,
 * and fills the pools of unused names and skins. Each frame Update tops up food and AI snakes,
 * respawns dead AI snakes, and re-ranks the leaderboard when a snake has marked it dirty. Food,
 * bullets and on-screen hints are reused through stacks, so every Create or Show call should be
 * matched by its Recycle call. The gameOvered and restart flags and the trial fields link player
 * death, the game-over panels, restart and revive.
 */
using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Cached by GetInstance; the first call searches the scene, and later calls return the cached
    /// component.
    /// </summary>
    private static GameController _instance;

    public Snake player;

    public string playerName;

    public int foodCount;

    public int sneakCount;

    public int cannonCount;

    public int smartCount;

    public Transform leaderboard;

    /// <summary>
    /// Holds a layer index, while the fields named with Mask hold bit masks built from layer
    /// indices.
    /// </summary>
    public int sneakLayer;

    public int borderLayer;

    /// <summary>
    /// Bit mask for the Food layer only, used by FindFood and FindFoods.
    /// </summary>
    public int foodLayerMask;

    /// <summary>
    /// Bit mask with one bit for each snake layer, built in Start.
    /// </summary>
    public int snakeLayerMask;

    /// <summary>
    /// Snake layers plus the border layer; every FindBlock and FindBlocks query starts from this
    /// mask.
    /// </summary>
    public int blockLayerMask;

    /// <summary>
    /// A value above zero means a skill trial is active; Restart switches the player to this skill.
    /// </summary>
    public int trialSkillId;

    /// <summary>
    /// Zero means the trial timer has not started yet; GameOver may set it below zero.
    /// </summary>
    public float trialStartTime;

    public int trialTimes;

    public static GameController GetInstance()
    {
        if (_instance == null) _instance = FindObjectOfType<GameController>();
        return _instance;
    }

    /// <summary>
    /// Appends start, start+1, ... start+count-1; with count 0 or less it adds nothing.
    /// </summary>
    private static void InitIndices(ArrayList indices, int count, int start = 0)
    {
        for (int i = start; i < start + count; i++) indices.Add(i);
    }

    /// <summary>
    /// Draws a random entry and removes it, so later calls never return the same value twice. On an
    /// empty list, Random.Range(0, 0) returns 0 and the indexer throws.
    /// </summary>
    private static int PickIndex(ArrayList indices)
    {
        int index = Random.Range(0, indices.Count);
        int value = (int)indices[index];
        indices.RemoveAt(index);
        return value;
    }

    private void Start()
    {
        GoogleAnalyticsV4.instance.LogScreen("Game");
        audioSource = GetComponent<AudioSource>();
        sneakLayer = LayerMask.NameToLayer("Sneak");
        borderLayer = LayerMask.NameToLayer("Border");
        foodLayerMask = LayerMask.GetMask("Food");

        Transform canvas = GameObject.Find("Canvas").transform;
        snakeLayerMask = 0;
        int bit = LayerMask.NameToLayer("Snake0");
        // Sets maxSnakes bits counting down from the Snake0 layer. For example, if Snake0 is layer
        // 20 and maxSnakes is 3, bits 20, 19 and 18 are set.
        for (int i = bit; i > bit - GameManager.instance.maxSnakes; i--) snakeLayerMask |= (1 << i);
        blockLayerMask = snakeLayerMask | (1 << borderLayer);

        foodParent = GameObject.Find("Foods").transform;
        snakeParent = GameObject.Find("Snakes").transform;
        bulletParent = GameObject.Find("Bullets").transform;
        coinHintParent = GameObject.Find("Canvas/CoinPanel").transform;
        killsHintParent = GameObject.Find("Canvas/KillsHints").transform;
        comboHintParent = GameObject.Find("Canvas/ComboHints").transform;

        Skin skin = GameManager.instance.playerSkin;
        // Skin index 0 is left out: with 5 skin configs the pool holds 1, 2, 3 and 4.
        InitIndices(skinIndices, GameManager.instance.skinConfigs.Length - 1, 1);
        // Removes the player's skin index by value, so no AI snake can draw the player's skin.
        skinIndices.Remove(skin.index);
        InitIndices(nameIndices, GameManager.instance.snakeNames.Length);
        recordObject = leaderboard.FindChild("Record").gameObject;

        GameManager.instance.FixupPlayerName();
        playerName = GameManager.instance.playerName;
        player = Snake.Create(snakeParent, playerName, skin, GameManager.instance.playerSkill.name, GameManager.instance.RandomPosition(), true, true);
        // The player is added to the snakes list like any AI snake, so it is ranked and counted
        // toward maxSnakes.
        snakes.Add(player);
        GameManager.instance.OnGameStart();
        GameManager.instance.ResetReviveCount();

        if (GameManager.instance.IsBraveMode())
        {
            GameManager.instance.ShowToast(Localization.GetText("BraveHint"));
        }
        else if (GameManager.instance.IsTreasureMode())
        {
            GameManager.instance.ShowToast(Localization.GetText("TreasureHint"));
        }
    }

    private void Update ()
    {
        // Runs once per frame, so food and snakes are added at most one per frame. Records are
        // updated last so that snakes spawned in this frame are ranked in the same frame.
        GenerateFood();
        GenerateSnake();
        RebornSnakes();
        UpdateRecords();
    }

    public void SetDirtyRecord()
    {
        dirtyRecord = true;
    }

    public Record CreateRecord(Color color, string name, bool isPlayer)
    {
        GameObject go = Instantiate(recordObject);
        go.transform.SetParent(leaderboard, false);
        go.SetActive(true);
        go.name = name;
        Record record = go.GetComponent<Record>();
        record.Init(color, name, snakes.Count, isPlayer);
        return record;
    }

    /// <summary>
    /// Sorts snakes in place, best first, and gives each one its 1-based rank. Because of this, the
    /// list order is rank order and not spawn order.
    /// </summary>
    private void UpdateRecords()
    {
        if (dirtyRecord)
        {
            snakes.Sort(scoreComparer);
            for (int i = 0; i < snakes.Count; i++)
                (snakes[i] as Snake).UpdateRecord(i + 1);
            dirtyRecord = false;
        }
    }

    /// <summary>
    /// Pops a pooled Food if one is available and otherwise instantiates the prefab under the Foods
    /// parent. Coins keep their own sprite color.
    /// </summary>
    public Food CreateFood(Vector2 position, float scale, Color color)
    {
        Food food = null;
        if (foodPool.Count > 0)
        {
            food = foodPool.Pop() as Food;
            food.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(GameManager.instance.foodPrefab);
            go.transform.parent = foodParent;
            food = go.GetComponent<Food>();
        }
        food.transform.position = position;
        food.transform.localScale = new Vector3(scale, scale, 1);
        if (!food.IsCoin()) food.GetComponent<SpriteRenderer>().color = color;
        food.scale = scale;
        return food;
    }

    public void RecycleFood(Food food)
    {
        food.eater = null;
        food.owner = null;
        // Restores the Food layer so that FindFood and FindFoods can see this object again once it
        // is reused.
        food.gameObject.layer = LayerMask.NameToLayer("Food");
        food.gameObject.SetActive(false);
        foodPool.Push(food);
    }

    /// <summary>
    /// foodCount counts both random food and corpses, so corpses also use up the maxFoodCount
    /// budget and slow down random spawning.
    /// </summary>
    public void GenerateFood()
    {
        if (foodCount < GameManager.instance.maxFoodCount)
        {
            CreateFood(GameManager.instance.RandomPosition(), GameManager.instance.RandomFoodScale(),
                GameManager.instance.RandomFoodColor());
            foodCount++;
        }
    }

    /// <summary>
    /// Only for food that was counted in foodCount; it decrements the count and returns the object
    /// to the pool.
    /// </summary>
    public void DestroyFood(Food food)
    {
        foodCount--;
        RecycleFood(food);
    }

    public void GenerateCorpse(Snake owner, Vector2 position, float scale, Color color)
    {
        Food food = CreateFood(position, scale, color);
        food.owner = owner;
        foodCount++;
    }

    /// <summary>
    /// Spawns at most one AI snake per call, and only when the random point has no snake or border
    /// within bornDistance.
    /// </summary>
    public void GenerateSnake()
    {
        if (!GameManager.instance.playerOnly && snakes.Count < GameManager.instance.maxSnakes &&
            FindBornPoint(out Vector2 position))
        {
            string name = GameManager.instance.snakeNames[PickIndex(nameIndices)];
            string skinName = GameManager.instance.skinConfigs[PickIndex(skinIndices)].name;
            Skin skin = GameManager.instance.skins[skinName];
            string skillName;
            // The counters are post-incremented on every check. With maxCannonCount 2 and
            // maxSneakCount 1, snakes 1 and 2 get SkillCannon, snake 3 gets SkillSneak, and all
            // later snakes get SkillRush. cannonCount goes up even for snakes that do not get the
            // cannon.
            if (cannonCount++ < GameManager.instance.maxCannonCount) skillName = "SkillCannon";
            else if (sneakCount++ < GameManager.instance.maxSneakCount) skillName = "SkillSneak";
            else skillName = "SkillRush";
            Snake snake = Snake.Create(snakeParent, name, skin, skillName, position,
                smartCount++ < GameManager.instance.maxSmartCount, false);
            snakes.Add(snake);
            dirtyRecord = true;
        }
    }

    /// <summary>
    /// Tries one random spawn point per dead AI snake each frame and retries on later frames if it
    /// is blocked. A dead player is handed to WillGameOver every frame instead.
    /// </summary>
    private void RebornSnakes()
    {
        foreach (Snake snake in snakes)
        {
            if (!snake.alive)
            {
                if (snake == player) WillGameOver();
                else if (FindBornPoint(out Vector2 position))
                {
                    snake.Reborn(position);
                }
            }
        }
    }

    public Bullet CreateBullet(Snake snake)
    {
        Bullet bullet = null;
        if (bulletPool.Count > 0)
        {
            bullet = bulletPool.Pop() as Bullet;
            bullet.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(GameManager.instance.bulletPrefab);
            bullet = go.GetComponent<Bullet>();
            bullet.transform.SetParent(bulletParent);
        }
        // Copies the owner's name, the sprite of its last body part, and the head's local position
        // and scale.
        bullet.snake = snake;
        bullet.name = snake.name;
        bullet.sprite = snake.lastBody.sprite;
        bullet.transform.localPosition = snake.head.transform.localPosition;
        bullet.transform.localScale = snake.head.transform.localScale;
        return bullet;
    }

    public void RecycleBullet(Bullet bullet)
    {
        bullet.gameObject.SetActive(false);
        bullet.velocity = Vector2.zero;
        // Puts back the prefab's layer so a reused bullet starts on the same layer as a new one.
        bullet.gameObject.layer = GameManager.instance.bulletPrefab.layer;
        bulletPool.Push(bullet);
    }

    public void ShowCoinHint()
    {
        CoinHint hint = null;
        if (coinHintPool.Count > 0)
        {
            hint = coinHintPool.Pop() as CoinHint;
            hint.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(GameManager.instance.coinHintPrefab);
            hint = go.GetComponent<CoinHint>();
            hint.transform.SetParent(coinHintParent, false);
        }
        // Pooled hints keep their parent from the first time they were instantiated; Show runs on
        // both new and reused hints.
        hint.Show();
    }

    public void RecycleCoinHint(CoinHint coinHint)
    {
        coinHint.gameObject.SetActive(false);
        coinHint.Reset();
        coinHintPool.Push(coinHint);
    }

    public void ShowKillsHint(string text, Color color)
    {
        KillsHint hint = null;
        if (killsHintPool.Count > 0)
        {
            hint = killsHintPool.Pop() as KillsHint;
            hint.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(GameManager.instance.killsHintPrefab);
            hint = go.GetComponent<KillsHint>();
            hint.transform.SetParent(killsHintParent, false);
        }
        hint.Show(text, color);
        PlaySound(0);
    }

    public void RecycleKillsHint(KillsHint killsHint)
    {
        killsHint.gameObject.SetActive(false);
        killsHint.Reset();
        killsHintPool.Push(killsHint);
    }

    public void ShowComboHint(int combo)
    {
        ComboHint hint = null;
        if (comboHintPool.Count > 0)
        {
            hint = comboHintPool.Pop() as ComboHint;
            hint.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(GameManager.instance.comboHintPrefab);
            hint = go.GetComponent<ComboHint>();
            hint.transform.SetParent(comboHintParent, false);
        }
        hint.Show(combo);
    }

    public void RecycleComboHint(ComboHint comboHint)
    {
        comboHint.gameObject.SetActive(false);
        comboHint.Reset();
        comboHintPool.Push(comboHint);
    }

    public void GoHome()
    {
        GameManager.instance.LoadScene("Home");
    }

    /// <summary>
    /// Called every frame while the player is dead. The first call notifies the GameManager once.
    /// Later calls do nothing until Restart sets restart; after that, each frame tries one spawn
    /// point until one is free, and then both flags are cleared.
    /// </summary>
    public void WillGameOver()
    {
        if (!gameOvered)
        {
            gameOvered = true;
            PlaySound(2);
            GameManager.instance.OnGameOver();
        }
        else if (restart)
        {
            if (FindBornPoint(out Vector2 position))
            {
                player.Reborn(position);
                restart = false;
                gameOvered = false;
            }
        }
    }

    /// <summary>
    /// The trial ends here once the round has run longer than maxFreeTrialTime. Otherwise
    /// trialStartTime is set to -maxFreeTrialTime, so at the next GameOver the elapsed time is at
    /// least maxFreeTrialTime and the trial ends unless the level time is still zero. Trace:
    /// Restart starts the timer with trialTimes 1, a death within the limit sets trialTimes to 2,
    /// and the following death opens FreeTrialEndsPanel.
    /// </summary>
    public void GameOver()
    {
        if (trialSkillId > 0 && UnityEngine.Time.timeSinceLevelLoad - trialStartTime > GameManager.instance.maxFreeTrialTime)
        {
            EzAnalytics.LogEvent("FreeTrial", "Times", trialTimes.ToString(), 0);
            trialSkillId = 0;
            trialStartTime = 0;
            trialTimes = 0;
            Panel.Open("FreeTrialEndsPanel", null);
        }
        else
        {
            if (trialSkillId > 0)
            {
                trialTimes++;
                trialStartTime = -GameManager.instance.maxFreeTrialTime;
            }
            Panel.Open("GameOverPanel", null);
            GameManager.instance.UpdateScore(player.rank, player.score, player.kills);
        }
    }

    public void SwitchSkill(int skillId)
    {
        SkillButton.GetInstance().UpdateIcon(skillId);

        // The config name is resolved as a type name by System.Type.GetType and attached as a new
        // component. The controller must be pointed at the new component as well, or it keeps the
        // destroyed one.
        string skillName = GameManager.instance.skillConfigs[skillId].name;
        Destroy(player.skill);
        player.skill = player.gameObject.AddComponent(System.Type.GetType(skillName)) as Skill;
        player.controller.skill = player.skill;
    }

    /// <summary>
    /// Only sets the restart flag; the actual respawn happens in WillGameOver on a later frame. The
    /// trial timer starts only when trialStartTime is 0.
    /// </summary>
    public void Restart()
    {
        restart = true;
        if (trialSkillId > 0)
        {
            if (trialStartTime == 0)
            {
                trialTimes = 1;
                trialStartTime = UnityEngine.Time.timeSinceLevelLoad;
            }
            SwitchSkill(trialSkillId);
        }
        GameManager.instance.OnGameStart();
        GameManager.instance.ResetReviveCount();
    }

    /// <summary>
    /// Tries random positions within the same call until one is free, then revives the player and
    /// clears gameOvered.
    /// </summary>
    public void Revive()
    {
        while (true)
        {
            if (FindBornPoint(out Vector2 position))
            {
                player.Revive(position);
                GameManager.instance.OnGameStart();
                gameOvered = false;
                break;
            }
        }
    }

    /// <summary>
    /// The position is a free spawn point when no collider on a snake or border layer lies within
    /// bornDistance of it.
    /// </summary>
    public bool FindBornPoint(out Vector2 position)
    {
        position = GameManager.instance.RandomPosition();
        return FindBlock(position, GameManager.instance.bornDistance) == null;
    }

    /// <summary>
    /// Keeps drawing random positions until one is free.
    /// </summary>
    public Vector2 FindBornPoint()
    {
        Vector2 position;
        while (!FindBornPoint(out position))
        {
        }
        return position;
    }

    public bool IsBorder(GameObject obj)
    {
        return obj.layer == borderLayer;
    }

    /// <summary>
    /// Layers set in layerMask are removed from the search. For example, a caller can pass its own
    /// snake layer bit so that it does not find itself.
    /// </summary>
    public Collider2D FindBlock(Vector2 position, float radius, int layerMask = 0)
    {
        return Physics2D.OverlapCircle(position, radius, blockLayerMask & ~layerMask);
    }

    public Collider2D FindBlock(Vector2 pointA, Vector2 pointB, int layerMask = 0)
    {
        return Physics2D.OverlapArea(pointA, pointB, blockLayerMask & ~layerMask);
    }

    /// <summary>
    /// Returns how many colliders were written into c2ds; the count never exceeds the array length.
    /// </summary>
    public int FindBlocks(Vector2 position, float radius, Collider2D[] c2ds, int layerMask = 0)
    {
        return Physics2D.OverlapCircleNonAlloc(position, radius, c2ds, blockLayerMask & ~layerMask);
    }

    public int FindBlocks(Vector2 pointA, Vector2 pointB, Collider2D[] c2ds, int layerMask = 0)
    {
        return Physics2D.OverlapAreaNonAlloc(pointA, pointB, c2ds, blockLayerMask & ~layerMask);
    }

    public Collider2D FindFood(Vector2 position, float radius)
    {
        return Physics2D.OverlapCircle(position, radius, foodLayerMask);
    }

    public int FindFoods(Vector2 position, float radius, Collider2D[] c2ds)
    {
        return Physics2D.OverlapCircleNonAlloc(position, radius, c2ds, foodLayerMask);
    }

    public void PlaySound(int index, float volumeScale = 1)
    {
        GameManager.instance.PlaySound(index, volumeScale);
    }

    public class ScoreComparer : IComparer
    {
        /// <summary>
        /// Compares the boxed int fields using the current culture.
        /// </summary>
        Comparer _comparer = new Comparer(System.Globalization.CultureInfo.CurrentCulture);

        /// <summary>
        /// Negating the result puts the list in descending order: a higher score comes first, and
        /// for equal scores the snake with more kills comes first. For example, scores 10/kills 1
        /// and 10/kills 3 sort as the 3-kill snake first.
        /// </summary>
        public int Compare(object x, object y)
        {
            Snake a = x as Snake;
            Snake b = y as Snake;
            if (a.score == b.score)
                return -_comparer.Compare(a.kills, b.kills);
            return -_comparer.Compare(a.score, b.score);
        }
    }

    /// <summary>
    /// Holds the player and all AI snakes.
    /// </summary>
    private ArrayList snakes = new ArrayList();

    private ArrayList skinIndices = new ArrayList();
    private ArrayList nameIndices = new ArrayList();
    private IComparer scoreComparer = new ScoreComparer();
    private Stack foodPool = new Stack();
    private Stack bulletPool = new Stack();
    private Stack toastPool = new Stack();
    private Stack coinHintPool = new Stack();
    private Stack killsHintPool = new Stack();
    private Stack comboHintPool = new Stack();

    private AudioSource audioSource;
    private Transform foodParent;
    private Transform snakeParent;
    private Transform bulletParent;
    private Transform coinHintParent;
    private Transform killsHintParent;
    private Transform comboHintParent;
    private GameObject recordObject;

    private float backTime;

    private bool gameOvered;
    /// <summary>
    /// Starts as true so that the first Update ranks the player.
    /// </summary>
    private bool dirtyRecord = true;
    private bool restart;
}
