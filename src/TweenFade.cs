/*
 * Fades the object to the target alpha through iTween.FadeTo, using the Tween base's timing and
 * loop settings.
 */
using UnityEngine;

public class TweenFade : Tween
{
    #region Public Fields

    public float alpha;

    public bool includeChildren = true;

    #endregion

    #region Tween Methods

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        iTween.FadeTo(this.gameObject, iTween.Hash(
            "alpha", this.alpha,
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
        // Reports the color type, so Stop, Pause and Resume also reach color tweens on the same
        // object.
        return "color";
    }

    #endregion
}
