/*
 * Charges a bullet on the snake's head. OnActivate creates the bullet, and while it exists
 * OnUpdate pins it to the head's position, scale and rotation. Each consume step shrinks the body
 * by bodyWeight and multiplies head.scale by chargeScale. OnDeactivate releases the bullet on the
 * snake's layer at twice the snake's velocity, while OnCancel recycles it instead. Fire activates
 * and then deactivates at the end of the frame.
 */
using System.Collections;
using UnityEngine;

public class SkillCannon : Skill
{
    Bullet bullet;
    float fireTime;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (IsActivated())
        {
            bullet.transform.localPosition = snake.head.transform.localPosition;
            bullet.transform.localScale = snake.head.transform.localScale;
            bullet.rotation = snake.head.rotation;
        }
        else
        {
            // While idle, the head shrinks back one step per frame. With chargeScale 1.1, a
            // head.scale of 1.21 goes to 1.1 and then 1.0. Once it is no larger than snake.scale
            // it becomes 0, which IsActivatable requires before the next charge.
            if (snake.head.scale > snake.scale)
            {
                snake.head.scale /= GameManager.instance.chargeScale;
                snake.head.transform.localScale = new Vector3(snake.head.scale, snake.head.scale, 1);
            }
            else
            {
                snake.head.scale = 0;
                snake.head.transform.localScale = new Vector3(snake.scale, snake.scale, 1);
            }
        }
    }

    public override bool IsActivated()
    {
        return bullet != null;
    }

    public override bool IsActivatable()
    {
        return base.IsActivatable() && snake.head.scale == 0;
    }

    protected override void OnActivate()
    {
        bullet = GameController.GetInstance().CreateBullet(snake);

        // This seeds head.scale so consume steps can multiply it, since the idle value of 0 would
        // stay at 0.
        snake.head.scale = snake.scale;
    }

    protected override void OnDeactivate()
    {
        bullet.gameObject.layer = snake.gameObject.layer;
        bullet.velocity = snake.velocity * 2;
        bullet = null;

        if (snake.isPlayer)
        {
            GameController.GetInstance().PlaySound(5, 1);
        }
    }

    protected override void OnCancel()
    {
        GameController.GetInstance().RecycleBullet(bullet);
        bullet = null;
    }

    protected override void OnConsume()
    {
        snake.Shrink(snake.bodyWeight);

        snake.head.scale *= GameManager.instance.chargeScale;
        snake.head.transform.localScale = new Vector3(snake.head.scale, snake.head.scale, 1);
    }

    #region Strategy

    public override void OnScanHead(Head head)
    {
        base.OnScanHead(head);

        Fire();
    }

    void Fire()
    {
        fireTime = Time.time;

        Activate();

        StartCoroutine(AutoDeactivate());
    }

    IEnumerator AutoDeactivate()
    {
        // Deactivates at the end of the current frame, so a strategy shot leaves with almost no
        // charge.
        yield return new WaitForEndOfFrame();

        Deactivate();
    }

    public override void OnDefend()
    {
        base.OnDefend();

        // Fires again only when more than defendFireInterval seconds have passed since the last
        // Fire.
        if (Time.time - fireTime > GameManager.instance.defendFireInterval)
        {
            Fire();
        }
    }

    #endregion
}
