/*
 * Tweens the object's color to color through iTween.ColorTo, using the shared time, delay, ease
 * and loop settings from Tween.
 */
using UnityEngine;

public class TweenColor : Tween
{
    #region Public Fields

    public Color color = Color.white;

    /// <summary>
    /// When true, child renderers change color too.
    /// </summary>
    public bool includeChildren = true;

    #endregion

    #region Tween Methods

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        iTween.ColorTo(this.gameObject, iTween.Hash(
            "color", this.color,
            "time", this.time,
            "delay", this.delay,
            "easetype", this.easeType,
            "looptype", this.loopType,
            "includechildren", this.includeChildren,
            "onupdate", "OnUpdate",
            "oncomplete", "OnComplete"));
    }

    /// <summary>
    /// Returns the type of this tween.
    /// </summary>
    public override string Type()
    {
        return "color";
    }

    #endregion
}
