/*
 * Represents one skill card in the shop. Create clones the first card under the same parent and
 * sets its index. Start fills the icon, localized name and cost from the skill config at that
 * index, shifts the card right by index times skillItemWidth, and enables the in-app price and
 * IAPButton only for index 2. Clicks select, buy or purchase the skill, and Update switches the
 * card's overlays every frame from the unlock and selection state.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour
{
    int index;
    GameObject coin;
    GameObject selected;
    GameObject cover;
    GameObject hasOwn;

    IAPButton iapButton;

    public static SkillItem Create(GameObject firstItem, int index)
    {
        GameObject gameObject = Instantiate(firstItem);
        gameObject.transform.SetParent(firstItem.transform.parent, false);
        
        SkillItem item = gameObject.GetComponent<SkillItem>();
        // Only clones get an index here, so the template card keeps 0 and shows the first skill.
        item.index = index;

        return item;
    }

    void Start()
    {
        GameManager.SkillConfig config = GameManager.instance.skillConfigs[index];

        gameObject.name = config.name;
        transform.Find("Icon").GetComponent<Image>().sprite = config.icon;
        transform.Find("Icon/Name").GetComponent<Text>().text = Localization.GetText("Skill" + index);
        transform.Find("Coin/Cost/Text").GetComponent<Text>().text = config.cost.ToString();
        transform.Find("HasOwn/Text").GetComponent<Text>().text = Localization.GetText("ALREADYHAVE");

        // 位置调整
        float x = transform.localPosition.x + index * GameManager.instance.skillItemWidth;
        // Cards run left to right from the template's x: with a width of 200, index 2 sits 400
        // further right.
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);

        coin = transform.Find("Coin").gameObject;
        selected = transform.Find("Selected").gameObject;
        cover = transform.Find("Cover").gameObject;
        hasOwn = transform.Find("HasOwn").gameObject;

        // 内购价格显示
        coin.transform.Find("Price").gameObject.SetActive(index == 2);

        // 内购组件
        iapButton = GetComponent<IAPButton>();
        // 内购
        iapButton.enabled = (index == 2);

        // 按钮响应(定义为lambda方法)
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // The branch order matters. An unlocked skill is only selected, and the in-app
            // purchase is offered for index 2 only after BuySkill returns false.
            if (GameManager.instance.IsSkillUnlocked(index))
            {
                // 选择技能
                EzAnalytics.LogEvent("Shop", "Select", "Skill" + index, 0);

                GameManager.instance.SelectSkill(index);
            }
            else if (GameManager.instance.BuySkill(index))
            {
                // 购买技能
                EzAnalytics.LogEvent("Shop", "Buy", "Skill" + index, 0);
            }
            else if (index == 2)
            {
                // 内购
                iapButton.PurchaseProduct();
            }
            else
            {
                // 技能金币不足，显示弹窗
                Debug.Log("Not enough coins");

                // Any other locked skill that BuySkill rejects logs an Earn event and opens the
                // not-enough-coins popup.
                EzAnalytics.LogEvent("Shop", "Earn", "Skill" + index, 0);

                GameManager.instance.OpenNotEnoughCoin();
            }
        });
    }

    /// <summary>
    /// After a successful purchase, unlocks the skill first and then selects it, so the selection
    /// refers to an owned skill.
    /// </summary>
    public void OnPurchaseSucceeded()
    {
        Debug.Log("purchase trial skill cannon succeeded");

        EzAnalytics.LogEvent("Purchase", "SkillCannon", "Succeeded", 0);

        // 增加技能
        GameManager.instance.UnlockSkill(index);

        // 选择技能
        GameManager.instance.SelectSkill(index);
    }

    public void OnPurchaseFailed()
    {
        Debug.Log("purchase trial skill cannon failed");

        EzAnalytics.LogEvent("Purchase", "SkillCannon", "Failed", 0);
    }

    void Update()
    {
        // Exactly one state shows at a time. Locked shows coin and cover, selected shows the
        // selected mark, and owned but unselected shows the already-have label.
        if (!GameManager.instance.IsSkillUnlocked(index))
        {
            coin.SetActive(true);
            selected.SetActive(false);
            cover.SetActive(true);
            hasOwn.SetActive(false);
        }
        else if (GameManager.instance.IsSkillSelected(index))
        {
            coin.SetActive(false);
            selected.SetActive(true);
            cover.SetActive(false);
            hasOwn.SetActive(false);
        }
        else
        {
            coin.SetActive(false);
            selected.SetActive(false);
            cover.SetActive(false);
            hasOwn.SetActive(true);
        }
    }
}
