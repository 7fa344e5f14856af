/*
 * One physics-driven snake segment. Track aims its velocity at the target transform at the owning
 * snake's moveSpeed. Setting velocity also rotates the body to face the motion. Sneaking moves the
 * segment to another layer and tints it; IsSneaking detects this by comparing layers with the
 * snake. The owning Snake is found lazily from the parent.
 */
using UnityEngine;

public class Body : MonoBehaviour
{
	public int index;
	public Body nextBody;
	public Transform target;

	protected Snake _snake;
	protected Rigidbody2D body2D;
	protected SpriteRenderer spriteRenderer;

	public Snake snake
	{
		get
		{
			if (_snake == null)
			{
				// Looked up once from the parent and then cached, so the body must be parented
				// under a Snake by first use.
				_snake = this.transform.parent.GetComponent<Snake>();
			}

			return _snake;
		}
		set
		{
			_snake = value;
		}
	}

	public Sprite sprite
	{
		get { return spriteRenderer.sprite; }
		set { spriteRenderer.sprite = value; }
	}

	public Vector2 position
	{
		get { return this.transform.position; }
		set { this.transform.position = value; }
	}

	public float rotation
	{
		get { return body2D.rotation; }
		set { body2D.rotation = value; }
	}

	public Vector2 velocity
	{
		get { return body2D.velocity; }
		set 
		{
			body2D.velocity = value;
			// Rotation follows every velocity change, keeping the segment pointed along its
			// motion.
			body2D.rotation = GameUtil.Angle(value);
		}
	}

	public Body prevBody
	{
		get { return target != null ? target.GetComponent<Body>() : null; }
	}

	/// <summary>
	/// Create the specified body.
	/// </summary>
	public static Body Create(Sprite sprite)
	{
		GameObject bodyGo = Object.Instantiate(GameManager.instance.bodyPrefab);
		Body body = bodyGo.GetComponent<Body>();
		// Relies on Awake having cached spriteRenderer, which Unity runs during Instantiate for an
		// active prefab.
		body.sprite = sprite;

		return body;
	}

	void Awake()
	{
		body2D = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Start()
	{
		OnStart();
	}
	
	void Update()
	{
		OnUpdate();
	}

	void FixedUpdate()
	{
		OnFixedUpdate();
	}

	protected virtual void OnStart()
	{

	}

	protected virtual void OnUpdate()
	{

	}

	protected virtual void OnFixedUpdate()
	{

	}
	
	public void Track()
	{
		if (target != null)
		{
			// Speed comes from the snake, not the distance to the target, so segments move at a
			// steady pace.
			Vector2 dir = target.position - this.transform.position;
			this.velocity = dir.normalized * snake.moveSpeed;
		}
	}

	public bool IsSneaking()
	{
		// Sneaking is only a layer difference, so StopSneak must restore the snake's layer.
		return gameObject.layer != snake.gameObject.layer;
	}

	public void StartSneak()
	{
		gameObject.layer = GameController.GetInstance().sneakLayer;

		spriteRenderer.color = GameManager.instance.sneakColor;
	}

	public void StopSneak()
	{
		gameObject.layer = snake.gameObject.layer;

		spriteRenderer.color = Color.white;
	}

	public float AngleOf(Transform target)
	{
		Vector2 v = target.position - this.transform.position;
		return GameUtil.Angle(v);
	}

	/// <summary>
	/// Angle to the target.
	/// </summary>
	/// <returns>Degree, from -180 to 180</returns>
	/// <param name="target">Target.</param>
	public float AngleTo(Transform target)
	{
		Vector2 v = target.position - transform.position;
		return GameUtil.Angle(velocity, v);
	}

	public float AngleTo(Body body)
	{
		return GameUtil.Angle(velocity, body.velocity);
	}
}
