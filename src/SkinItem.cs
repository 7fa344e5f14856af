/*
 * Represents one skin card in the shop grid. Create clones the first card under its parent and
 * sets its index. Start looks up the skin by the config name at that index, then either shows the
 * random placeholder or fills the preview's head and body images, writes the cost and moves the
 * card into its grid cell. A click selects an unlocked skin or tries to buy it, and otherwise
 * opens the not-enough-coins popup. Update shows the coin and marker only while the skin is locked
 * and the selected mark only for the selected skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    int index;
    Transform skinTransform;
    Transform randomTransform;
    GameObject coin;
    GameObject marker;
    GameObject selected;

	public static SkinItem Create(GameObject firstItem, int index)
    {
        GameObject gameObject = Instantiate(firstItem);
        gameObject.transform.SetParent(firstItem.transform.parent, false);
        
        SkinItem item = gameObject.GetComponent<SkinItem>();
        item.index = index;

        return item;
	}

    void Start()
    {
        skinTransform = transform.Find("Skin");
        randomTransform = transform.Find("Random");
        coin = transform.Find("Coin").gameObject;
        selected = transform.Find("Selected").gameObject;
        marker = transform.Find("Marker").gameObject;

        // This assigns the GameObject's name, which the click handler and Update then use as the
        // skin key.
        name = GameManager.instance.skinConfigs[index].name;

        Skin skin = GameManager.instance.skins[name];

        // The random skin shows only its placeholder, with no cost text and no grid offset, so it
        // stays at the template's position.
        if (skin.IsRandom())
        {
            skinTransform.gameObject.SetActive(false);
            randomTransform.gameObject.SetActive(true);
        }
        else
        {
            skinTransform.gameObject.SetActive(true);
            randomTransform.gameObject.SetActive(false);

            // 去除Mask组件后imageIndex应加1
            int imageIndex = skinTransform.childCount - 1;

            // Preview children go from body to head, so the last child gets the head. The
            // remaining children, walked backwards, get body segments 0, 1, 2 and so on.
            Image headImage = skinTransform.GetChild(imageIndex--).GetComponent<Image>();
            headImage.sprite = skin.headSprite;
            headImage.SetNativeSize();
            headImage.transform.localScale = headImage.transform.localScale.ScaleXY(0.7f, 0.7f);

            int bodyIndex = 0;

            while (imageIndex >= 0)
            {
                Image bodyImage = skinTransform.GetChild(imageIndex).GetComponent<Image>();
                // With 5 children, children 3 down to 0 get segments 0 to 3 out of a count of 4.
                bodyImage.sprite = skin.GetBodySprite(bodyIndex, skinTransform.childCount - 1);
                bodyImage.SetNativeSize();
                bodyImage.transform.localScale = bodyImage.transform.localScale.ScaleXY(0.7f, 0.7f);

                imageIndex--;
                bodyIndex++;
            }

            transform.Find("Coin/Cost").GetComponent<Text>().text = skin.cost.ToString();

            // 位置调整
            int row = index / GameManager.instance.numSkinColumns;
            // With 4 columns, index 6 lands in row 1, column 2: two widths right of the template
            // and one height below it.
            int column = index % GameManager.instance.numSkinColumns;

            float x = transform.localPosition.x + column * GameManager.instance.skinItemWidth;
            float y = transform.localPosition.y - row * GameManager.instance.skinItemHeight;

            transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        }

        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (GameManager.instance.IsSkinUnlocked(name))
            {
                // 选择皮肤
                EzAnalytics.LogEvent("Shop", "Select", "Skin_" + name, 0);

                GameManager.instance.SelectSkin(name);
            }
            else if (GameManager.instance.BuySkin(name))
            {
                // 购买皮肤
                EzAnalytics.LogEvent("Shop", "Buy", "Skin_" + name, 0);
            }
            else
            {
                // 皮肤金币不足，显示弹窗
                Debug.Log("Not enough coins");

                EzAnalytics.LogEvent("Shop", "Earn", "Skin_" + name, 0);

                GameManager.instance.OpenNotEnoughCoin();
            }
        });
    }

	void Update()
	{
        // While locked, the card shows the coin and marker; otherwise only the selected skin shows
        // the selected mark.
        if (!GameManager.instance.IsSkinUnlocked(name))
        {
            coin.SetActive(true);
            marker.SetActive(true);
            selected.SetActive(false);
        }
        else if (GameManager.instance.IsSkinSelected(name))
        {
            coin.SetActive(false);
            marker.SetActive(false);
            selected.SetActive(true);
        }
        else
        {
            coin.SetActive(false);
            marker.SetActive(false);
            selected.SetActive(false);
        }
	}
}
