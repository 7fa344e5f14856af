/*
 * Runs one snake as a head followed by a singly linked chain of body segments, with spare segments
 * kept on a recycled stack. Each fixed step claims nearby food, and when trackInterval has elapsed
 * it calls Track. Track lets the controller steer, moves every segment, and adds or removes at
 * most one tail segment toward the target length. Setting length recomputes trackInterval, scale
 * and maxTurnAngle, so growth, shrinking and rushing all go through that setter. Create must run
 * before Start, because Start builds the head and body from the skin and birth position that
 * Create stored.
 */
using System;
using UnityEngine;

public class Snake : MonoBehaviour
{
	public Skin skin;
	public bool isPlayer;

	public Head head;
	public Body lastBody;
	public Body initLastBody;
	public Body recyledBody;
	/// <summary>
	/// Seconds between Track ticks; the length setter recomputes it, and rushing divides it.
	/// </summary>
	public float trackInterval;

	public float moveSpeed;
	public float maxTurnAngle;
	public float radius;

	public int rank;
	public int kills;
	public int score;

	public int killsGain;
	public int scoreGain;

	public int combo;
	/// <summary>
	/// Time of the player's last kill, used to decide whether the next kill continues the combo.
	/// </summary>
	private float killTime;

	[SerializeField]private int _length;
	[SerializeField]private float _scale;

	private Vector2 bornPosition;

	/// <summary>
	/// Food and shrink weight carried over between calls, so growth and loss are counted in whole
	/// bodyWeight units.
	/// </summary>
	private float growWeight;
	private float shrinkWeight;

	private float trackTime;

	public SnakeController controller;
	private Record record;
	public Skill skill;

	private ParticleSystem effect;

	/// <summary>
	/// Fixed buffer for the food search, so at most 10 foods are claimed per fixed step.
	/// </summary>
	private Collider2D[] foodC2Ds = new Collider2D[10];

	public bool alive
	{
		// Die deactivates the object and Reborn and Revive reactivate it, so this flag follows
		// them.
		get { return gameObject.activeSelf; }
	}

	public int length
	{
		get
		{
			return _length;
		}
		// Only a real change recomputes the derived values. Every GameManager bound is spread over
		// the same 0 to 100 progress t.
		set
		{
			if (_length != value)
			{
				_length = value;

				// Example: initLength 10, maxLength 110 and length 60 give t = 50, so each value
				// lands halfway between its bounds.
				float t = 100 * (_length - GameManager.instance.initLength) / (float)(GameManager.instance.maxLength - GameManager.instance.initLength);

				float trackInterval = GameManager.instance.initTrackInterval + (GameManager.instance.maxTrackInterval - GameManager.instance.initTrackInterval) * t / 100;
				trackInterval = Mathf.Clamp(trackInterval, GameManager.instance.initTrackInterval, GameManager.instance.maxTrackInterval);
				// Keeps an active rush in effect when length changes during it, because StartRush
				// divided the previous interval.
				if (IsRushing())
				{
					trackInterval /= GameManager.instance.rushScale;
				}
				this.trackInterval = trackInterval;

				float scale = GameManager.instance.initScale + (GameManager.instance.maxScale - GameManager.instance.initScale) * t / 100;
				this.scale = Mathf.Clamp(scale, GameManager.instance.initScale, GameManager.instance.maxScale);

				// Turning narrows as the snake grows: the angle runs from maxTurnAngle at t = 0
				// down to minTurnAngle at t = 100.
				float maxTurnAngle = GameManager.instance.maxTurnAngle - (GameManager.instance.maxTurnAngle - GameManager.instance.minTurnAngle) * t / 100;
				this.maxTurnAngle = Mathf.Clamp(maxTurnAngle, GameManager.instance.minTurnAngle, GameManager.instance.maxTurnAngle);

				UpdateEffect();
			}
		}
	}

	public float scale
	{
		get
		{
			return _scale;
		}
		set
		{
			if (_scale != value)
			{
				_scale = value;
				UpdateScale();
			}
		}
	}

	public float bodyWeight
	{
		get
		{
			// A larger snake needs more food per segment. With GameManager bodyWeight 1 and scale
			// 1.5, each new segment costs 1.5.
			return GameManager.instance.bodyWeight * scale;
		}
	}

	public Vector2 position
	{
		get
		{
			return head.position;
		}
		set
		{
			head.position = value;
		}
	}

	public Vector2 velocity
	{
		get
		{
			return head.velocity;
		}
		set
		{
			head.velocity = value;
		}
	}

	public float angle
	{
		get
		{
			return head.angle;
		}
		set
		{
			head.angle = value;
		}
	}

	public float targetAngle
	{
		get
		{
			return head.targetAngle;
		}
		set
		{
			head.targetAngle = value;
		}
	}

	public float turnAngle
	{
		get
		{
			return head.turnAngle;
		}
	}

	public static Snake Create(Transform parent, string name, Skin skin, string skillName, Vector2 position, bool smart, bool isPlayer)
	{
		GameObject obj = GameObject.Instantiate<GameObject>(GameManager.instance.snakePrefab);
		obj.name = name;
		// Each new snake gets a layer one below the previous one. The layer is set before
		// SetParent, so childCount does not yet include this snake: the first gets Snake0's layer
		// and the second gets one less.
		obj.layer = LayerMask.NameToLayer("Snake0") - parent.childCount;
		obj.transform.parent = parent;

		Snake snake = obj.GetComponent<Snake>();
		// The skill component is built by reflection from the skillName string.
		snake.skill = obj.AddComponent(Type.GetType(skillName)) as Skill;
		snake.skin = skin;
		snake.isPlayer = isPlayer;

		if (isPlayer)
		{
			snake.controller = obj.AddComponent<PlayerController>();
		}

		// For the player with debugAI on, both controllers are added and the AI one becomes
		// snake.controller.
		if (!isPlayer || GameManager.instance.debugAI)
		{
			AIController aiController = obj.AddComponent<AIController>();
			aiController.defendable = smart;

			snake.controller = aiController;
		}

		snake.score = 0;
		snake.bornPosition = position;
		return snake;
	}

	// Use this for initialization
	void Start()
	{	
		moveSpeed = GameManager.instance.moveSpeed;
		maxTurnAngle = GameManager.instance.maxTurnAngle;

		head = Head.Create(skin.headSprite, skin.headShadowSprite);
		head.Reset(bornPosition);

		head.gameObject.layer = gameObject.layer;
		head.transform.SetParent(transform);

		if (skin.effect != null)
		{
			GameObject effect = GameObject.Instantiate<GameObject>(skin.effect);
			effect.transform.SetParent(head.transform, false);
			this.effect = effect.GetComponent<ParticleSystem>();
		}

		if (isPlayer)
		{
			Camera.main.GetComponent<UnityStandardAssets._2D.Camera2DFollow>().target = head.transform;
		}

		lastBody = head;

		// length is set before the loop because AddBody picks each sprite from index and length.
		length = GameManager.instance.initLength;
		for (int i = 1; i <= length; i++)
		{
			AddBody(i);
		}

		// Sets the start values directly, in case the length setter skipped its recomputation
		// because _length already equalled initLength.
		trackInterval = GameManager.instance.initTrackInterval;
		scale = GameManager.instance.initScale;
		radius = head.GetComponent<CircleCollider2D>().radius;

		record = GameController.GetInstance().CreateRecord(skin.color, name, isPlayer);
	}

	// Update is called once per frame
	void Update()
	{
	}

	void FixedUpdate()
	{
		// The search radius grows with scale. A food is claimed only if no other snake has claimed
		// it yet, so the first snake to reach it keeps it.
		int count = GameController.GetInstance().FindFoods(head.transform.position, radius * scale, foodC2Ds);
		count = Mathf.Min(count, foodC2Ds.Length);
		for (int i = 0; i < count; ++i)
		{
			Collider2D c2d = foodC2Ds[i];
			var target = c2d.GetComponent<Food>();

			target.gameObject.layer = target.transform.parent.gameObject.layer;

			if (target.eater == null)
			{
				target.eater = this;
			}
		}

		// Tracking runs on its own timer instead of every fixed step. Resetting trackTime to 0
		// makes the next step track at once.
		if (Time.time - trackTime >= trackInterval)
		{
			trackTime = Time.time;
			Track();
		}
	}

	void UpdateEffect()
	{
		if (effect != null)
		{
			ParticleSystem.MainModule main = effect.main;
			main.startSizeMultiplier = scale;

			ParticleSystem.ShapeModule shape = effect.shape;
			shape.radius = 0.5f * scale;
		}
	}

	void Track()
	{
		// The controller steers first, so this tick's segment moves follow the new heading.
		controller.Track();

		for (Body body = head.nextBody; body != null; body = body.nextBody)
		{
			body.Track();
		}

		// Moves the chain at most one segment toward length per tick, so a length change shows up
		// gradually over several ticks.
		if (lastBody.index < length)
		{
			AddBody(lastBody.index + 1);
		}
		else if (lastBody.index > length)
		{
			RemoveBody();
		}
	}

	void AddBody(int index)
	{
		// The recycled stack holds ascending indices starting at lastBody.index + 1, so a popped
		// body already has the right index, name, sort order and follow target. Only new bodies
		// need those set.
		Body curBody = recyledBody;
		if (curBody != null)
		{
			recyledBody = curBody.nextBody;
			curBody.nextBody = null;
			curBody.gameObject.SetActive(true);

			curBody.sprite = skin.GetBodySprite(index - 1, length);
		}
		else
		{
			curBody = Body.Create(skin.GetBodySprite(index - 1, length));
			curBody.name = index.ToString();

			curBody.gameObject.layer = gameObject.layer;

			curBody.GetComponent<SpriteRenderer>().sortingOrder = -index;
			curBody.index = index;
			curBody.transform.SetParent(transform);
			curBody.target = lastBody.transform;
		}
			
		// New segments start on top of the current tail and spread out as they track.
		curBody.transform.position = lastBody.transform.position;
		curBody.transform.localScale = new Vector3(scale, scale, 1);

		if (IsSneaking())
		{
			curBody.StartSneak();
		}

		lastBody.nextBody = curBody;
		// The old tail gets a new sprite because sprites depend on index and length. Index 0 is
		// the head, which keeps its head sprite.
		if (lastBody.index > 0)
		{
			lastBody.sprite = skin.GetBodySprite(lastBody.index - 1, length);
		}
		lastBody = curBody;

		// Remembers the segment at initLength, so Reborn can cut the chain back to the starting
		// size.
		if (index == GameManager.instance.initLength)
		{
			initLastBody = lastBody;
		}
	}

	void RemoveBody()
	{
		// Pushing the tail onto the recycled stack keeps the stack in ascending index order,
		// matching what AddBody pops.
		lastBody.StopSneak();
		
		lastBody.nextBody = recyledBody;
		recyledBody = lastBody;

		lastBody = lastBody.prevBody;
		if (lastBody.index > 0)
		{
			lastBody.sprite = skin.GetBodySprite(lastBody.index - 1, length);
		}
		lastBody.nextBody = null;

		// The body is deactivated only after it has been unlinked.
		recyledBody.gameObject.SetActive(false);
	}

	void UpdateScale()
	{
		Vector3 localScale = new Vector3(scale, scale, 1);
		// The head's transform is scaled here only while head.scale is zero; otherwise it is left
		// as it is.
		if (head.scale == 0)
		{
			head.transform.localScale = localScale;
		}

		for (Body body = head.nextBody; body != null; body = body.nextBody)
		{
			body.transform.localScale = localScale;
		}
	}

	public float AngleOf(Transform target)
	{
		return head.AngleOf(target);
	}

	public float AngleTo(Transform target)
	{
		return head.AngleTo(target);
	}

	public float AngleTo(Body body)
	{
		return head.AngleTo(body);
	}

	public void UpdateRecord(int rank)
	{
		this.rank = rank;
		if (record != null)
		{
			record.UpdateRecord(rank, kills, score);
		}
	}

	public bool IsTurning()
	{
		// True while the pending turn is larger than a single step may cover.
		return Mathf.Abs(turnAngle) > maxTurnAngle;
	}

	public void Turn(float deltaAngle)
	{
		head.Turn(deltaAngle);
	}

	public void Eat(Food food)
	{
		// Corpse food (food with an owner) adds food.scale times corpseScale in weight. The score
		// still uses the raw food.scale.
		Grow(food.owner != null ? food.scale * GameManager.instance.corpseScale : food.scale);

		// Example: food.scale 0.3 with scoreScale 10 adds CeilToInt(3) = 3.
		score += Mathf.CeilToInt(food.scale * GameManager.instance.scoreScale);
		if (isPlayer)
		{
			if (food.IsCoin())
			{
				GameController.GetInstance().ShowCoinHint();
			}
			else
			{
				// scoreGain only ever rises, so it holds the best floor(score ×
				// scoreGainCoinsRatio) reached. Coins show a hint instead.
				int scoreGain = Mathf.FloorToInt(score * GameManager.instance.scoreGainCoinsRatio);
				if (scoreGain > this.scoreGain)
				{
					this.scoreGain = scoreGain;
				}
			}
		}

		GameController.GetInstance().SetDirtyRecord();

		GameController.GetInstance().DestroyFood(food);
	}

	public void Grow(float weight)
	{
		growWeight += weight;
		// At most one segment per call, and the remainder carries over. With bodyWeight 1, 0.7 +
		// 0.5 = 1.2 adds one segment and keeps 0.2. Exactly 1.0 does not grow, because the test is
		// strictly greater.
		if (growWeight > bodyWeight)
		{
			growWeight -= bodyWeight;
			length++;
		}
	}

	public void Shrink(float weight)
	{
		// A corpse drops at the tail on every call, even when no segment is lost.
		GameController.GetInstance().GenerateCorpse(null, lastBody.position, scale, skin.color);

		shrinkWeight += weight;
		if (shrinkWeight > bodyWeight)
		{
			shrinkWeight -= bodyWeight;
			// The snake never goes below initLength. At that floor the skill is told it is
			// exhausted instead.
			if (length > GameManager.instance.initLength)
			{
				length--;
			}
			else
			{
				skill.OnExhaused();
			}
		}
	}

	public bool IsRushing()
	{
		return moveSpeed > GameManager.instance.moveSpeed;
	}

	public void StartRush()
	{
		// Zeroing trackTime makes the next fixed step track at once at the new interval. StopRush
		// undoes the division by multiplying.
		trackTime = 0;
		trackInterval /= GameManager.instance.rushScale;
		moveSpeed = GameManager.instance.moveSpeed * GameManager.instance.rushScale;
	}

	public void StopRush()
	{
		trackTime = 0;
		trackInterval *= GameManager.instance.rushScale;
		moveSpeed = GameManager.instance.moveSpeed;
	}

	public bool IsSneaking()
	{
		return head.IsSneaking();
	}

	public void StartSneak()
	{
		head.StartSneak();

		// The loop starts at the head, so the head's body part is included along with every
		// segment.
		for (Body body = head; body != null; body = body.nextBody)
		{
			body.StartSneak();
		}
	}

	public void StopSneak()
	{
		head.StopSneak();

		for (Body body = head; body != null; body = body.nextBody)
		{
			body.StopSneak();
		}
	}

	public void Reborn(Vector2 position)
	{
		if (controller != null)
		{
			controller.Reset();
		}

		bornPosition = position;
		head.Reset(bornPosition);
		// The setter recomputes interval, scale and turn angle for the starting size before the
		// chain is cut back.
		length = GameManager.instance.initLength;

		// Splices the recycled stack onto the tail so the whole chain is one list, then cuts it
		// after initLastBody. Every segment past initLength becomes the recycled stack, still in
		// ascending index order.
		lastBody.nextBody = recyledBody;
		lastBody = initLastBody;
		recyledBody = lastBody.nextBody;

		Body body = head.nextBody;
		// Only the player takes the current playerSkin. This loop gives the head and the first
		// length segments new sprites; the local lastBody here shadows the field.
		if (isPlayer)
		{
			skin = GameManager.instance.playerSkin;
			head.sprite = skin.headSprite;

			int i = 0;
			body.sprite = skin.GetBodySprite(i, length);
			Body lastBody = body;
			for (; i < length - 1; ++i)
			{
				lastBody = lastBody.nextBody;
				lastBody.sprite = skin.GetBodySprite(i + 1, length);
			}
		}
		
		// Stacks the kept segments on the head; the loop stops where the recycled part begins.
		while (body != recyledBody)
		{
			body.transform.position = head.transform.position;
			body = body.nextBody;
		}

		lastBody.nextBody = null;
		if (lastBody.index > 0)
		{
			lastBody.sprite = skin.GetBodySprite(lastBody.index - 1, length);
		}

		gameObject.SetActive(true);
		// Deactivates the segments that were just moved to the recycled stack. This walk starts
		// where the previous loop stopped.
		while (body != null)
		{
			body.gameObject.SetActive(false);
			body = body.nextBody;
		}

		kills = score = 0;
		killsGain = scoreGain = 0;

		scale = GameManager.instance.initScale;
		moveSpeed = GameManager.instance.moveSpeed;
		maxTurnAngle = GameManager.instance.maxTurnAngle;
		trackInterval = GameManager.instance.initTrackInterval;
		// Zero trackTime makes the first fixed step after rebirth track at once.
		trackTime = 0;

		GameController.GetInstance().SetDirtyRecord();
	}

	/// <summary>
	/// Unlike Reborn, keeps length, score and kills and only moves the head and every segment to
	/// the new spot.
	/// </summary>
	public void Revive(Vector2 position)
	{
		if (controller != null)
		{
			controller.Reset();
		}
		
		bornPosition = position;
		head.Reset(bornPosition);

		Body body = head.nextBody;
		while (body != null)
		{
			body.transform.position = head.transform.position;
			body = body.nextBody;
		}

		gameObject.SetActive(true);
	}

	void GenerateCorpses()
	{
		for (Body body = head; body != null; body = body.nextBody)
		{
			// Passing this snake as owner makes Eat scale these corpses by corpseScale.
			GameController.GetInstance().GenerateCorpse(this, body.position, scale, skin.color);
		}
	}

	public void Kill(Snake other)
	{
		Debug.Log("【" + other.name + "】 killed by 【" + name + "】");

		other.Die();
		
		kills++;
		if (isPlayer)
		{
			// A first kill, or a kill within comboInterval of the last, raises combo and shows a
			// hint. A later kill resets it to 1 without a hint. Example with comboInterval 3:
			// kills at 10 s, 12 s and 20 s give 1, 2, then 1.
			if (combo == 0)
			{
				GameController.GetInstance().ShowComboHint(++combo);
			}
			else if (Time.time - killTime > GameManager.instance.comboInterval)
			{
				combo = 1;
			}
			else
			{
				GameController.GetInstance().ShowComboHint(++combo);
			}
			killTime = Time.time;

			// killsGain only ever rises, like scoreGain in Eat.
			int killsGain = Mathf.FloorToInt(kills * GameManager.instance.killsGainCoinsRatio);
			if (killsGain > this.killsGain)
			{
				this.killsGain = killsGain;
			}

			GameController.GetInstance().ShowKillsHint(other.name, other.skin.color);
		}
	}

	public void Die()
	{
		combo = 0;
		skill.Cancel();
		// Deactivating first makes alive false before the corpses spawn. Corpses come from every
		// link, head included.
		gameObject.SetActive(false);
		GenerateCorpses();
	}

	public Collider2D FindBlock(Vector2 position, float radius)
	{
		// Each overload passes a mask holding only this snake's own layer bit; for example, layer
		// 8 gives 256.
		return GameController.GetInstance().FindBlock(position, radius, 1 << gameObject.layer);
	}

	public Collider2D FindBlock(Vector2 pointA, Vector2 pointB)
	{
		return GameController.GetInstance().FindBlock(pointA, pointB, 1 << gameObject.layer);
	}

	public int FindBlocks(Vector2 position, float radius, Collider2D[] c2ds)
	{
		return GameController.GetInstance().FindBlocks(position, radius, c2ds, 1 << gameObject.layer);
	}

	public int FindBlocks(Vector2 pointA, Vector2 pointB, Collider2D[] c2ds)
	{
		return GameController.GetInstance().FindBlocks(pointA, pointB, c2ds, 1 << gameObject.layer);
	}
}
