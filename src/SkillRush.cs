/*
 * Ties the rush skill to the snake's rushing flag. Activating starts a rush and plays sound 3 for
 * the player, and deactivating stops it. The strategy rushes only toward food that has an owner.
 */
using UnityEngine;

public class SkillRush : Skill
{
    public override bool IsActivated()
    {
        return snake.IsRushing();
    }

    protected override void OnActivate()
    {
        snake.StartRush();

        if (snake.isPlayer)
        {
            GameController.GetInstance().PlaySound(3, 1);
        }
    }

    protected override void OnDeactivate()
    {
        snake.StopRush();
    }
    #region Strategy

    public override void OnScanFood(Food food)
    {
        if (food.owner != null) 
        {
            Activate();
        }
    }

    #endregion
}
