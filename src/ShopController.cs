/*
 * Logs the Shop screen at Start, then each frame gives Panel.CheckBackButton a callback that loads
 * Home.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
    void Start()
    {
        GoogleAnalyticsV4.instance.LogScreen("Shop");
    }

    void Update ()
    {
        Panel.CheckBackButton(() =>
        {
            GameManager.instance.LoadScene("Home");
        });
	}
}
