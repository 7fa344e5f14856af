/*
 * Upgrade prompt driven by remote config. When upgradeForce is set, Upgrade leaves the panel open
 * and Later quits the app, so the player cannot continue without upgrading.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : Panel
{
    protected override void OnStart()
    {
        base.OnStart();

        this.transform.Find("InnerPanel/Title").GetComponent<Text>().text = EzRemoteConfig.upgradeTitle;
        this.transform.Find("InnerPanel/Body").GetComponent<Text>().text = EzRemoteConfig.upgradeBody;
    }

    public void Upgrade(){
        OnClick("Upgrade");

        GameManager.instance.GotoUpgrade();

        if(!EzRemoteConfig.upgradeForce){
            Close();
        }
    }

    public void Later(){
        // Cancelling first logs the cancel and close events before any quit.
        Cancel();

        if(EzRemoteConfig.upgradeForce){
            Application.Quit();
        }
    }
}
