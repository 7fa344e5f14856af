/*
 * Positions and colours one row of a ranking list. Awake caches the row's RectTransform, its
 * starting y offset and three child Text labels, so it must run before Init. Init styles the row
 * once, and UpdateRecord moves it to its rank and refreshes the rank and score labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Record : MonoBehaviour
{
    RectTransform rectTransform;
    Text nameText;
    Text rankText;
    Text scoreText;
    float offsetY;

	void Awake ()
    {
        rectTransform = GetComponent<RectTransform>();
        // The row's initial y doubles as the spacing between ranks, so rank 1 sits at y 0.
        offsetY = rectTransform.localPosition.y;
        nameText = transform.FindChild("Name").GetComponent<Text>();
        rankText = transform.FindChild("Rank").GetComponent<Text>();
        scoreText = transform.FindChild("Score").GetComponent<Text>();
    }

    public void Init(Color color, string name, int rank, bool isPlayer)
    {
        if (isPlayer)
        {
            // Only the player's row keeps a background, tinted with its colour at quarter opacity.
            GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.25f);
        }
        else
        {
            Destroy(GetComponent<Image>());
        }

        // With offsetY -30 and rank 3, the row moves to y -60.
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, offsetY * (rank - 1), rectTransform.localPosition.z);

        nameText.color = color;
        rankText.color = color;
        scoreText.color = color;

        nameText.text = name;
    }

    public void UpdateRecord(int rank, int kills, int score)
    {
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, offsetY * (rank - 1), rectTransform.localPosition.z);

        rankText.text = rank.ToString();
        scoreText.text = score.ToString();
    }
}
