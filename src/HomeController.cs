/*
 * Home screen controller that logs the screen view and quits on Escape or back. It checks every
 * frame so that the reward button shows only while a rewarded video is loaded.
 */
using UnityEngine;

public class HomeController : MonoBehaviour
{
    public GameObject rewardButton;

    void Start()
    {
        GoogleAnalyticsV4.instance.LogScreen("Home");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
        }

        rewardButton.SetActive(EzAds.IsRewardedVideoLoaded());
    }

    public void ShowRewardedVideo(){
        // Coins are granted only from the callback, using the amount it reports.
        EzAds.ShowRewardedVideo(amount => {
            GameManager.instance.GainCoins(amount, "RewardedVideoFromHome");
        });
    }
}
