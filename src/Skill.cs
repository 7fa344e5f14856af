/*
 * Serves as the base for a snake's special ability and sits beside a Snake component. Awake caches
 * the snake and the shared consume interval before calling the OnAwake hook. While IsActivated is
 * true, Update charges a cost through Consume and then runs OnUpdate. Activate, Deactivate and
 * Cancel are guarded wrappers that reach the protected hooks only when the current state allows
 * it. The Strategy region holds callbacks for scanned heads and food, nearby borders and snakes,
 * and defence.
 */
using UnityEngine;

public class Skill : MonoBehaviour
{
    protected Snake snake;
    protected float consumeInterval;

    float consumeTime;

    void Awake()
    {
        snake = GetComponent<Snake>();

        consumeInterval = GameManager.instance.skillConsumeInterval;
        consumeTime = 0;

        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        if (IsActivated())
        {
            Consume();
        }

        OnUpdate();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    public virtual bool IsActivatable()
    {
        // A skill can start only while the snake is longer than its starting length, because
        // consume steps shrink it.
        return snake.length > GameManager.instance.initLength;
    }

    public virtual bool IsActivated()
    {
        return false;
    }

    public virtual void Activate()
    {
        if (!IsActivated() && IsActivatable())
        {
            OnActivate();
        }
    }

    public virtual void Deactivate()
    {
        if (IsActivated())
        {
            OnDeactivate();
        }
    }

    public virtual void Cancel()
    {
        if (IsActivated())
        {
            OnCancel();
        }
    }

    protected virtual void OnActivate()
    {
    }

    protected virtual void OnDeactivate()
    {
    }

    protected virtual void OnCancel()
    {
        OnDeactivate();
    }

    protected virtual void Consume()
    {
        consumeTime += Time.deltaTime;

        // Subtracting instead of zeroing keeps the remainder: with an interval of 0.5 and an
        // accumulated 0.52, one shrink happens and 0.02 carries over, with at most one shrink per
        // frame.
        if (consumeTime > consumeInterval)
        {
            OnConsume();
            consumeTime -= consumeInterval;
        }
    }

    protected virtual void OnConsume()
    {
        snake.Shrink(snake.scale);
    }

    #region Strategy

    public virtual void OnExhaused()
    {
        Deactivate();
    }

    public virtual bool OnEvadeForBorder(float distance)
    {
        return false;
    }

    public virtual bool OnEvadeForSnake(float distance)
    {
        return false;
    }

    public virtual void OnReScan()
    {
        Deactivate();
    }

    public virtual void OnScanHead(Head head)
    {
    }

    public virtual void OnScanFood(Food food)
    {
    }

    public virtual void OnDefend()
    {
        // Turns a further 90 degrees in the current turning direction; a turnAngle of zero or
        // below turns -90.
        if (snake.turnAngle > 0)
        {
            snake.Turn(90);
        }
        else
        {
            snake.Turn(-90);
        }
    }

    #endregion
}
