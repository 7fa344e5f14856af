/*
 * Panel shown when a free skill trial ends. Cancel runs OnCancel and then Close, so cancelling
 * switches back to the player's own skill and still reaches GameOver. A successful purchase
 * unlocks the trial skill and then closes, which also ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeTrialEndsPanel : Panel
{
    protected override void OnClose()
    {
        base.OnClose();

        GameController.GetInstance().GameOver();
    }

    protected override void OnCancel()
    {
        base.OnCancel();

        // The player's own skill is restored before the base Close that follows Cancel triggers
        // GameOver.
        GameController.GetInstance().SwitchSkill(GameManager.instance.playerSkillId);
    }

    public void OnPurchaseSucceeded(){
        Debug.Log("purchase trial skill cannon succeeded");
        EzAnalytics.LogEvent("Purchase", "TrialSkill" + GameManager.instance.freeTrialSkillId, "Succeeded");

        GameManager.instance.UnlockSkill(GameManager.instance.freeTrialSkillId);

        Close();
    }

    public void OnPurchaseFailed(){
        Debug.Log("purchase trial skill cannon failed");
        EzAnalytics.LogEvent("Purchase", "TrialSkill" + GameManager.instance.freeTrialSkillId, "Failed");
    }
}
