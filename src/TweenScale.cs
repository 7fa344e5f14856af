/*
 * Scales the object to the scale vector through iTween.ScaleTo, using the Tween base's timing and
 * loop settings.
 */
using UnityEngine;

public class TweenScale : Tween
{
    #region Public Fields

    public Vector3 scale = Vector3.one;

    #endregion

    #region Tween Methods

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "scale", this.scale,
            "time", this.time,
            "delay", this.delay,
            "easetype", this.easeType,
            "looptype", this.loopType,
            "onupdate", "OnUpdate",
            "oncomplete", "OnComplete"));
    }

    /// <summary>
    /// Returns the type of this tween.
    /// </summary>
    public override string Type()
    {
        return "scale";
    }

    #endregion
}
