/*
 * Rating prompt whose title and button text come from remote config, set in OnAwake so they are in
 * place before the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePanel : Panel
{
    protected override void OnAwake()
    {
        base.OnAwake();

        transform.Find("InnerPanel/Title").GetComponent<Text>().text = EzRemoteConfig.rateTitle;
        transform.Find("InnerPanel/Rate/Text").GetComponent<Text>().text = EzRemoteConfig.rateButton;
    }

    public void Rate(){
        OnClick("Rate");

        GameManager.instance.GotoRate();
        // Ends through Cancel, so the click callback also receives "Cancel" after "Rate".
        Cancel();
    }
}
