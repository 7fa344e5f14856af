/*
 * On Android, hides the coin toggle and moves the skill toggle to (50, 150) in local space; other
 * platforms keep the layout unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhetherShowCoinShop : MonoBehaviour
{
    Image skillToggle;
    Image coinToggle;

    void Start()
    {
        skillToggle = this.transform.Find("SkillToggle").GetComponent<Image>();
        coinToggle = this.transform.Find("CoinToggle").GetComponent<Image>();
        OnPlatformChooose();
    }

    void OnPlatformChooose()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            coinToggle.gameObject.SetActive(false);
            skillToggle.GetComponent<RectTransform>().localPosition = new Vector3(50,150,0);
        }
    }
}
