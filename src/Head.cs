/*
 * Snake head that steers toward a target angle and moves at the snake's speed along its current
 * angle. Update turns the angle by at most the snake's maximum turn, and FixedUpdate converts the
 * angle into velocity. Trigger contacts decide outcomes: a border makes this snake die, and
 * touching the body of another live snake calls Kill on that body's snake, passing this head's
 * snake.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Head : Body
{
    public float angle, targetAngle;

    public float scale;

    public float turnAngle {
        get{
            // Mathf.DeltaAngle gives the shortest signed difference, so the head never turns the
            // long way round.
            return Mathf.DeltaAngle(angle, targetAngle);
        }
    }

    public static Head Create(Sprite sprite, Sprite shadowSprite){
        var gameObject = Instantiate(GameManager.instance.headPrefab);
        var head = gameObject.GetComponent<Head>();
        head.sprite = sprite;
        return head;
    }

    protected override void OnStart()
    {
        base.OnStart();
        this.index = 0;
        this.scale = 0f;
    }


    protected override void OnUpdate()
    {
        base.OnUpdate();

        // 头围跟随变化
        var turn = Mathf.Clamp(turnAngle, -snake.maxTurnAngle, snake.maxTurnAngle);
        // The clamp is per Update and not scaled by delta time: with maxTurnAngle 5 and a
        // 30-degree gap, the head needs six frames to line up.
        angle = GameUtil.NormalizeAngle(angle + turn);
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        // 头围运动
        var direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        // Velocity is rebuilt every physics step from the current heading, e.g. angle 90 gives
        // direction (0, 1).
        velocity = direction * snake.moveSpeed;
    }

    void OnTriggerEnter2D(Collider2D other){
        // The border test comes before the invincibility test, so cheat mode does not protect
        // against borders.
        if (GameController.GetInstance().IsBorder(other.gameObject)){
            // 碰到边界
            snake.Die();
        }
        else if (snake.isPlayer && GameManager.instance.invincible){
            // 作弊模式下，无敌
        }
        else{
            // 碰到身体
            var body = other.GetComponent<Body>();
            // Bodies of dead snakes and of this head's own snake are ignored.
            if (body != null && body.snake.alive && body.snake != this.snake){
                body.snake.Kill(this.snake);
            }
        }
    }

    public void Turn(float deltaAngle){
        // The target is relative to the current angle, not to the previous target, e.g. angle 170
        // plus 30 gives -160.
        targetAngle = GameUtil.NormalizeAngle(angle + deltaAngle);
    }

    public void Reset(){
        Reset(GameManager.instance.RandomPosition());
    }

    /// <summary>
    /// The heading is chosen by quadrant to point roughly at the origin, e.g. x&gt;0, y&gt;=0 gets
    /// an integer angle in [-180, -90), pointing down-left; the origin itself falls through to any
    /// direction.
    /// </summary>
    public void Reset(Vector2 position){
        this.scale = 0f;

        transform.position = position;
        // 将头围方向调整为向着场地中心
        if (transform.position.x > 0 && transform.position.y >= 0){
            angle = targetAngle = UnityEngine.Random.Range(-180, -90);
        }else if (transform.position.x <= 0 && transform.position.y > 0){
            angle = targetAngle = UnityEngine.Random.Range(-90, 0);
        }else if (transform.position.x < 0 && transform.position.y <= 0){
            angle = targetAngle = UnityEngine.Random.Range(0, 90);
        }else if (transform.position.x >= 0 && transform.position.y < 0){
            angle = targetAngle = UnityEngine.Random.Range(90, 180);
        }
        else {
            angle = targetAngle = UnityEngine.Random.Range(-180, 180);
        }
    }
}
