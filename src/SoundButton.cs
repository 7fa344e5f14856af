/*
 * Image toggle button for the global sound switch. Start shows the sprite for the current state
 * and hooks up the click. Each click flips Sound.on, tells GameManager, and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SoundButton : MonoBehaviour
{
    public Sprite onSpriteEN;
    public Sprite onSpriteCN;
    public Sprite offSpriteEN;
    public Sprite offSpriteCN;

    private Image image;

    Sprite onSprite
    {
        get
        {
            // The CN and CT language codes use the CN art; every other language uses EN.
            return (Localization.GetLanguage() == "CN" || Localization.GetLanguage() == "CT") ? onSpriteCN : onSpriteEN;
        }
    }

    Sprite offSprite
    {
        get
        {
            return (Localization.GetLanguage() == "CN" || Localization.GetLanguage() == "CT") ? offSpriteCN : offSpriteEN;
        }
    }

    void Start()
    {
        image = GetComponent<Image>();
        image.sprite = Sound.on ? onSprite : offSprite;

        var button = GetComponent<Button>();
        button.onClick.AddListener(ToggleSound);
    }

    void ToggleSound()
    {
        Sound.on = !Sound.on;

        GameManager.instance.OnToggleSound(Sound.on);

        image.sprite = Sound.on ? onSprite : offSprite;
    }
}
