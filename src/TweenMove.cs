/*
 * Moves the object with iTween, either by an offset or to a target position, with the Tween base's
 * timing.
 */
using UnityEngine;

public class TweenMove : Tween
{
    #region Public Fields

    public Vector3 position;

    /// <summary>
    /// When true, position is an amount to move by; otherwise it is the destination.
    /// </summary>
    public bool offsetMode;

    public bool localSpace;

    /// <summary>
    /// Example: amount (1, 0, 0) with lossyScale 2 moves 2 units.
    /// </summary>
    public bool useLossyScale;

    #endregion

    #region Tween Methods

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        if (this.offsetMode)
        {
            Vector3 amount = this.position;
            if (this.useLossyScale)
            {
                // Scales a copy, so each replay moves by the same amount.
                amount.Scale(this.transform.lossyScale);
            }

            iTween.MoveBy(this.gameObject, iTween.Hash(
                "amount", amount,
                "time", this.time,
                "delay", this.delay,
                "space", this.localSpace ? Space.Self : Space.World,
                "easetype", this.easeType,
                "looptype", this.loopType,
                "onupdate", "OnUpdate",
                "oncomplete", "OnComplete"));
        }
        else
        {
            // localSpace decides here whether the destination is local or world.
            iTween.MoveTo(this.gameObject, iTween.Hash(
                "position", this.position,
                "time", this.time,
                "delay", this.delay,
                "islocal", this.localSpace,
                "easetype", this.easeType,
                "looptype", this.loopType,
                "onupdate", "OnUpdate",
                "oncomplete", "OnComplete"));
        }
    }

    /// <summary>
    /// Returns the type of this tween.
    /// </summary>
    public override string Type()
    {
        return "move";
    }

    #endregion
}
