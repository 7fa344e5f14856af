/*
 * Ties the sneak skill to the snake's sneaking flag and charges bodyWeight per consume step
 * instead of the base scale.
 */
using UnityEngine;

public class SkillSneak : Skill
{
    public override bool IsActivated()
    {
        return snake.IsSneaking();
    }

    protected override void OnActivate()
    {
        snake.StartSneak();

        if (snake.isPlayer)
        {
            GameController.GetInstance().PlaySound(4, 1);
        }
    }

    protected override void OnDeactivate()
    {
        snake.StopSneak();
    }

    protected override void OnConsume()
    {
        snake.Shrink(snake.bodyWeight);
    }

    #region Strategy

    public override bool OnEvadeForBorder(float distance)
    {
        // Near a border, an active sneak is stopped directly through OnDeactivate, and the evasion
        // is reported as handled.
        if (!IsActivated()) { return false; }

        OnDeactivate();

        return true;
    }

    public override bool OnEvadeForSnake(float distance)
    {
        if (IsActivated()) { return true; }
        // Sneaking starts only for snakes within safeDistance and only when allowed; the checks
        // above stand in for Activate's guard before OnActivate is called directly.
        if (distance > GameManager.instance.safeDistance) { return false; }
        if (!IsActivatable()) { return false; }

        OnActivate();

        return true;
    }

    // 防御，不能取消加速，否则会返回
    public override void OnDefend()
    {
    }

    #endregion
}
