/*
 * Recolours the child label every frame from the toggle state: textColor[0] while off and
 * textColor[1] while on, so the array needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopToggleItem : MonoBehaviour
{
    public Color[] textColor;

    Text text;
    Toggle toggle;

    void Start()
    {
        text = transform.Find("Text").GetComponent<Text>();
        toggle = GetComponent<Toggle>();
    }

    void Update()
    {
        if (toggle.isOn)
        {
            text.color = textColor[1];
        }
        else
        {
            text.color = textColor[0];
        }
    }
}
