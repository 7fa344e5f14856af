/*
 * Clones child 0 once for each skin config after the first. The panel grows taller by
 * skinItemHeight each time a new row starts.
 */
using UnityEngine;

public class SkinPanel : MonoBehaviour
{
    void Start()
    {
        RectTransform rtf = GetComponent<RectTransform>();
        GameObject firstItem = rtf.GetChild(0).gameObject;
        float h = rtf.sizeDelta.y;

        for (int i = 1; i < GameManager.instance.skinConfigs.Length; i++)
        {
            SkinItem.Create(firstItem, i);
            // A multiple of the column count starts a row; with 4 columns and 9 configs, rows are
            // added at i 4 and 8.
            if (i % GameManager.instance.numSkinColumns == 0)
            {
                h += GameManager.instance.skinItemHeight;
            }
        }

        rtf.sizeDelta = new Vector2(rtf.sizeDelta.x, h);
    }
}
