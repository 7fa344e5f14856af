/*
 * Drives an Image's fillAmount from each tweened float, after the base class has notified its
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenFillAmount : TweenFloat
{
    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    protected override void OnValueUpdate(float value)
    {
        base.OnValueUpdate(value);

        image.fillAmount = value;
    }
}
