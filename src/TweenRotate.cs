/*
 * Rotates the object to the rotation Euler angles through iTween.RotateTo, in local or world
 * space.
 */
using UnityEngine;

public class TweenRotate : Tween
{
    #region Public Fields

    public Vector3 rotation;

    public bool localSpace;

    #endregion

    #region Tween Methods

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        
        iTween.RotateTo(this.gameObject, iTween.Hash(
            "rotation", this.rotation,
            "time", this.time,
            "delay", this.delay,
            "islocal", this.localSpace,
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
        return "rotate";
    }

    #endregion
}
