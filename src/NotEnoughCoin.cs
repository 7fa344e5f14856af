/*
 * Panel telling the player they lack coins and offering a rewarded video instead. Its title uses
 * the remote coin name, lower-cased in English.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughCoin : Panel
{
    Button button;
    Text title;

    void Start()
    {
        title = transform.Find("InnerPanel/Title").GetComponent<Text>();
        var text = Localization.GetLanguage() == "EN" 
            ? "Not enough " + EzRemoteConfig.coinsName.ToLower()
            : EzRemoteConfig.coinsName + "不足";
        this.title.text = text;

        button = transform.Find("InnerPanel/Button").GetComponent<Button>();
        button.onClick.AddListener(() => {
            // A false result means no video was shown, so a toast appears instead; the panel
            // closes either way, and coins come only from the reward callback.
            var succeeded = EzAds.ShowRewardedVideo(amount => {
                GameManager.instance.GainCoins(amount, "RewardedVideo");
            }, null);
            if(!succeeded){
                Toast.ShowMessage(Localization.GetText("VideoNoTLoad"));
            }

            this.Close();
        });
    }
}
