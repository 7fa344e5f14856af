/*
 * Opens the platform leaderboard UI through Unity's Social API when the attached Button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankButton : MonoBehaviour
{
    Image image;
    Button button;

    void Start()
    {
        image = GetComponent<Image>();

        button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            Social.ShowLeaderboardUI();
        });
    }
}
