using UnityEngine;

public class TweenMove : Tween
{
    #region Public Next

    public Vector3 position;

    public bool offsetMode;

    public bool localSpace;

    public bool useLossyScale;

    #endregion

    #region Tween Next

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        // Offset mode moves by position rather than to it.
        if (this.offsetMode)
        {
            if (this.useLossyScale)
            {
                // Scales the stored field in place, so each replay compounds the scaling.
                this.position.Scale(this.transform.lossyScale);
            }

            iTween.MoveBy(this.gameObject, iTween.Hash(
                "amount", this.position,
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
