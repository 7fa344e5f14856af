/*
 * Game-over panel with replay, share and a no-ads purchase button whose visibility follows the
 * stored no-ads flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : Panel
{
    GameObject noAdsButton;

    protected override void OnStart()
    {
        base.OnStart();

        // The NoAds child must exist directly under this panel, and it starts hidden once no-ads
        // has been bought.
        noAdsButton = this.transform.Find("NoAds").gameObject;
        noAdsButton.SetActive(!GameManager.instance.noAds);
    }

    public void Replay(){
        OnClick("Replay");

        // Restart runs only when CheckFreeTrial returns false; the panel closes either way.
        if(!GameManager.instance.CheckFreeTrial()){
            GameController.GetInstance().Restart();
        }

        Close();
    }

    public void Share(){
        OnClick("Share");

        GameManager.instance.ShareApp();
    }

    public void OnPurchaseNoAdsSucceeded(){
        Debug.Log("purchase no ads succeeded");
        EzAnalytics.LogEvent("Purchase", "NoAds", "Succeeded");

        // The flag is set and the button hidden at once, so the panel does not need reopening to
        // reflect the purchase.
        GameManager.instance.noAds = true;
        noAdsButton.SetActive(false);
    }

    public void OnPurchaseNoAdsFailed(){
        Debug.Log("purchase no ads failed");
        EzAnalytics.LogEvent("Purchase", "NoAds", "Failed");
    }
}
