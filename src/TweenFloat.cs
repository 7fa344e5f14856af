/*
 * Float tween that passes each value to the onValueUpdate listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class TweenFloat : TweenValue<float>
{
    [Serializable]
    public class OnValueUpdateEvent : UnityEvent<float> {}

    public OnValueUpdateEvent onValueUpdate;

    protected override void OnValueUpdate(float value)
    {
        this.onValueUpdate.Invoke(value);
    }
}
