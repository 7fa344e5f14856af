/*
 * Steers a computer snake. OnUpdate rebuilds a rectangular probe ahead of the head and a radar
 * circle, both sized from the snake's current scale. Track first turns away from borders or other
 * snakes found in the probe, and looks for food in the radar only when the probe is empty.
 * OnFixedUpdate counts evasive turns; reaching the limit within one evadeTimeLimit window starts a
 * timed defend mode, during which Track skips both checks and the skill's OnDefend runs every
 * step.
 */
using UnityEngine;

public class AIController : SnakeController
{
	public float probeDistance;
	public float probeRadius;
	public float radarRadius;
	public GameObject evadeTarget;
	public float evadeTime;
	public int evadeTries;
	public bool defendMode;
	public float defendTime;
	public Food scanTarget;
	public bool defendable = true;
	float scanTime;

	Vector2[] probeArea = new Vector2[4];
	Collider2D[] blockC2Ds = new Collider2D[10];
	Collider2D[] foodC2Ds = new Collider2D[10];

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawLine(probeArea[0], probeArea[1]);
		Gizmos.DrawLine(probeArea[1], probeArea[2]);
		Gizmos.DrawLine(probeArea[2], probeArea[3]);
		Gizmos.DrawLine(probeArea[3], probeArea[0]);

		Gizmos.DrawWireSphere(snake.position, radarRadius);
	}

	protected override void OnStart()
	{
		base.OnStart();
		Reset();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// The probe reaches further as the snake grows past its initial scale. With scale 1.5,
		// initScale 1, probeDistanceScale 2 and a base probeDistance of 3, the reach is 0.5 * 2 +
		// 3 = 4.
		float scaleOffset = (snake.scale - GameManager.instance.initScale) * GameManager.instance.probeDistanceScale;
		probeDistance = scaleOffset + GameManager.instance.probeDistance;
		
		float deltaR = snake.radius * snake.scale;
		probeRadius = deltaR * GameManager.instance.probeScale;
		radarRadius =deltaR * GameManager.instance.radarScale;

		// Corners are set in the head's local frame, from deltaR behind it to probeDistance along
		// its x axis and probeRadius to each side, then moved to world space. They run in loop
		// order for the gizmo outline, and corners 0 and 2 are opposite, which CheckCollision
		// passes to FindBlocks.
		probeArea[0] = snake.head.transform.TransformPoint(new Vector3(- deltaR, - probeRadius));
		probeArea[1] = snake.head.transform.TransformPoint(new Vector3(probeDistance, - probeRadius));
		probeArea[2] = snake.head.transform.TransformPoint(new Vector3(probeDistance, probeRadius));
		probeArea[3] = snake.head.transform.TransformPoint(new Vector3(- deltaR, probeRadius));
	}

	protected override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		if (defendMode)
		{
			defendTime += Time.deltaTime;
			if (defendTime > GameManager.instance.defendTimeLimit)
				Reset();
			else
				skill.OnDefend();
		}
		else if (defendable)
		{
			evadeTime += Time.deltaTime;
			if (evadeTime > GameManager.instance.evadeTimeLimit)
			{
				evadeTries = 0;
				// Subtracting the limit instead of zeroing keeps the overshoot, so every counting
				// window stays evadeTimeLimit long.
				evadeTime -= GameManager.instance.evadeTimeLimit;
			}
			else if (evadeTries >= GameManager.instance.evadeTriesLimit)
			{
				// Reset clears defendMode, so it must run before the flag is set.
				Reset();
				defendMode = true;
			}
		}
	}

	public override void Track()
	{
		base.Track();

		if (!defendMode)
			if (!CheckCollision())
				ScanForFood();
	}

	public override void Reset()
	{
		base.Reset();

		evadeTarget = null;
		scanTarget = null;

		defendMode = false;
		defendTime = 0f;

		evadeTries = 0;
		evadeTime = 0f;
	}

	/// <summary>
	/// Returns true whenever anything is inside the probe, even if no turn results, so Track skips
	/// food that step. While an earlier evade turn is still under way, it returns true at once so
	/// the turn is not decided again.
	/// </summary>
	bool CheckCollision()
	{
		//stop check when snake is turning
		if (evadeTarget != null && snake.IsTurning())
			return true;

		evadeTarget = null;
		int blockCount = snake.FindBlocks(probeArea[0], probeArea[2], blockC2Ds);
		if (blockCount == 0) return false;

		blockCount = Mathf.Min(blockCount, blockC2Ds.Length);
		float minBorderDistance = float.MaxValue;
		float minSnakeDistance = float.MaxValue;
		GameObject borderTarget = null;
		GameObject snakeTarget = null;
		for (int i = 0; i < blockCount; i++)
		{
			Collider2D c2d = blockC2Ds[i];
			if (GameController.GetInstance().IsBorder(c2d.gameObject))
			{
				float borderDistance = DistanceOfBorder(c2d.transform);
				if (borderDistance < minBorderDistance)
				{
					borderTarget = c2d.gameObject;
					minBorderDistance = borderDistance;
				}
			}
			else
			{
				float distance = DistanceOfSnake(c2d.transform);
				if (distance < minSnakeDistance)
				{
					snakeTarget = c2d.gameObject;
					minSnakeDistance = distance;
				}

				Head head = c2d.GetComponent<Head>();
				if (head != null)
				{
					skill.OnScanHead(head);
				}
			}

		}

		if (borderTarget != null && snakeTarget != null)
		{
			// With both kinds present, the border wins if this snake is sneaking or the border is
			// closer. Otherwise the skill may handle the snake, and the snake turns only when
			// OnEvadeForSnake returns false.
			if (snake.IsSneaking() || minBorderDistance < minSnakeDistance)
			{
				evadeTarget = borderTarget;
				EvadeForBorder(minBorderDistance);
			}
			else if (!skill.OnEvadeForSnake(minSnakeDistance))
			{
				evadeTarget = snakeTarget;
				EvadeForSnake(minSnakeDistance);
			}
		}
		else if (borderTarget != null)
		{
			evadeTarget = borderTarget;
			EvadeForBorder(minBorderDistance);
			skill.OnEvadeForBorder(minBorderDistance);
		}
		else if (snakeTarget != null && !snake.IsSneaking() && !skill.OnEvadeForSnake(minSnakeDistance))
		{
			evadeTarget = snakeTarget;
			EvadeForSnake(minSnakeDistance);
		}

		return true;
	}

	/// <summary>
	/// A border at x == 0 is measured in y, and one at y == 0 in x. For example, a wall at y = 50
	/// with the snake at y = -45 gives 5. A border off both axes yields 0.
	/// </summary>
	float DistanceOfBorder(Transform border)
	{
		float distance = 0;
		
		if (border.position.x == 0)
		{
			distance = Mathf.Abs(border.position.y) - Mathf.Abs(snake.position.y);
		}
		else if (border.position.y == 0)
		{
			distance = Mathf.Abs(border.position.x) - Mathf.Abs(snake.position.x);
		}

		return distance;
	}

	float DistanceOfSnake(Transform snakeBody)
	{
		return Vector2.Distance(snake.position, snakeBody.position);
	}

	/// <summary>
	/// Moving outward on both axes means heading into a corner, so the turn is 135 to 179 degrees,
	/// since Unity's integer Random.Range excludes the maximum. A side or top/bottom wall
	/// approached outward gets 90 to 179 degrees. The sign terms pick the turn direction, and each
	/// turn adds to evadeTries.
	/// </summary>
	void EvadeForBorder(float distance)
	{
		float deltaAngle = 0f;

		float absHeadPosX = Mathf.Abs(snake.head.position.x);
		float absHeadPosY = Mathf.Abs(snake.head.position.y);

		if (snake.head.position.x * snake.head.velocity.x > 0f &&
		    snake.head.position.y * snake.head.velocity.y > 0f)
		{
			deltaAngle = Mathf.Sign((absHeadPosX - absHeadPosY) * snake.head.velocity.x * snake.head.velocity.y) * Random.Range(135, 180);
		}
		else if (evadeTarget.transform.position.x != 0 &&
		         (snake.head.position.x * snake.head.velocity.x > 0f))
		{
			deltaAngle = Mathf.Sign(snake.head.position.x * snake.head.velocity.y) * Random.Range(90, 180);
		}
		else if (evadeTarget.transform.position.y != 0 && 
		         (snake.head.position.y * snake.head.velocity.y > 0f))
		{
			deltaAngle = -Mathf.Sign(snake.head.position.y * snake.head.velocity.x) * Random.Range(90, 180);
		}
		
		// With no matching case the target is dropped, so the IsTurning gate does not hold the
		// next check.
		if (deltaAngle != 0)
		{
			if (snake.isPlayer)
				Debug.Log("Evading for border: deltaAngle=" + deltaAngle);
			snake.Turn(deltaAngle);
			evadeTries++;
		}
		else
		{
			evadeTarget = null;
		}
	}

	void EvadeForSnake(float distance)
	{
		Body nearByBody = evadeTarget.GetComponent<Body>();
		//the angle of target to snake according to it's moving direction
		float angle = snake.AngleTo(nearByBody);
		float neighborTolerance = nearByBody.index == 0 ? 90 : 0;

		float deltaAngle = 0;
		// AngleTo(Body) compares the two velocities. Angles in (0, 90] or [-180, -90) turn +90,
		// and those in (90, 180) or [-90, 0) turn -90: 45 gives +90, -45 gives -90. Exactly 0 or
		// 180 matches nothing.
		if (angle > 0 && angle <= 90)
		{
			deltaAngle = 90;
		}
		else if (angle >= -180 && angle < -90)
		{
			deltaAngle = 90;
		}
		else if (angle > 90 && angle < 180)
		{
			deltaAngle = -90;
		}
		else if (angle >= -90 && angle < 0)
		{
			deltaAngle = -90;
		}

		if (deltaAngle != 0)
		{
			if (snake.isPlayer)
				Debug.Log("Evading for snake: deltaAngle=" + deltaAngle);
			snake.Turn(deltaAngle);
			evadeTries++;
		}
		else
		{
			evadeTarget = null;
		}
	}

	bool ScanForFood()
	{
		// Keeps the current food while the snake is still turning sharply.
		if (scanTarget != null && Mathf.Abs(snake.turnAngle) > GameManager.instance.maxTurnAngle)
			return true;
		
		skill.OnReScan();
		scanTarget = null;
		int count = GameController.GetInstance().FindFoods(snake.position, radarRadius, foodC2Ds);
		if (count == 0) return false;

		count = Mathf.Min(count, foodC2Ds.Length);
		float minDistance = float.MaxValue;
		// Score is distance, minus radarRadius if the food has an owner and minus it again if the
		// food is within 90 degrees of the heading. With radarRadius 5, unowned food 8 away ahead
		// scores 3 and beats unowned food 4 away behind, which scores 4.
		for (int i = 0; i < count; i++)
		{
			Collider2D c2d = foodC2Ds[i];
			Food food = c2d.GetComponent<Food>();

			float distance = Vector2.Distance(c2d.transform.position, snake.position);
			if (food.owner != null)
				distance -= radarRadius;

			float angleToTarget = snake.AngleTo(c2d.transform);
			if (angleToTarget > -90 && angleToTarget < 90)
				distance -= radarRadius;
			
			if (distance < minDistance)
			{
				scanTarget = food;
				minDistance = distance;
			}
		}

		// targetAngle is the absolute direction to the food, not one relative to the heading.
		snake.targetAngle = snake.AngleOf(scanTarget.transform);
		skill.OnScanFood(scanTarget);

		return true;
	}
}
