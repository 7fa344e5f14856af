/*
 * Offers a skin for rating. On success the skin named by rewardSkinName is unlocked and selected,
 * and RateSuccessPanel opens with this panel's click callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateForRewardPanel : Panel
{
    public string rewardSkinName;

    protected override void OnStart()
    {
        base.OnStart();

        transform.Find("InnerPanel/Desc").GetComponent<Text>().text = EzRemoteConfig.rateTitle;

        cancelByClickBlank = !EzRemoteConfig.rateForce;
    }

    public void Rate(){
        OnClick("Rate");

        // The reward is applied only inside the success callback, and Close follows right after
        // GotoRate is called.
        GameManager.instance.GotoRate(delegate() {
            GameManager.instance.UnlockSkin(rewardSkinName);
            GameManager.instance.SelectSkin(rewardSkinName);

            Panel.Open("RateSuccessPanel", onClick);
        }, delegate() {
            Cancel();
        });
        Close();
    }
}
