/*
 * Clones child 0 once for each skill config after the first and widens the panel by skillItemWidth
 * for every clone, so all cards fit in the scroll area.
 */
using UnityEngine;

public class SkillPanel : MonoBehaviour
{
    void Start()
    {
        RectTransform rtf = GetComponent<RectTransform>();
        GameObject firstItem = rtf.GetChild(0).gameObject;
        float w = rtf.sizeDelta.x;

        for (int i = 1; i < GameManager.instance.skillConfigs.Length; i++)
        {
            SkillItem.Create(firstItem, i);
            w += GameManager.instance.skillItemWidth;
        }

        rtf.sizeDelta = new Vector2(w, rtf.sizeDelta.y);
    }
}
