using UnityEngine;

/// <summary>
/// Tweens a value from one end to the other with iTween.ValueTo and hands each value to
/// OnValueUpdate; subclasses decide what the value drives.
/// </summary>
public abstract class TweenValue<T> : Tween
{
    #region Public Fields

    public T from;

    public T to;

    #endregion

    #region Tween Methods

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public override void PlayNow()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", this.from,
            "to", this.to,
            "time", this.time,
            "delay", this.delay,
            "easetype", this.easeType,
            "looptype", this.loopType,
            "onupdate", "OnValueUpdated",
            "oncomplete", "OnComplete"));
    }

    /// <summary>
    /// Returns the type of this tween.
    /// </summary>
    public override string Type()
    {
        return "value";
    }

    #endregion

    #region Value Methods

    /// <summary>
    /// Reached by iTween via SendMessage with the current value on every update.
    /// </summary>
    protected void OnValueUpdated(T value)
    {
        this.OnValueUpdate(value);
        this.OnUpdate();
    }

    /// <summary>
    /// Called with each value of the tween.
    /// </summary>
    protected abstract void OnValueUpdate(T value);

    #endregion
}
