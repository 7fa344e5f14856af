/*
 * Offers a skill trial: trying it stores the trial skill id on the game controller before closing,
 * and every close restarts the game through OnClose.
 */
using UnityEngine;

public class FreeTrialPanel : Panel
{
    protected override void OnClose()
    {
        base.OnClose();

        GameController.GetInstance().Restart();
    }

    public void TrySkill(){
        OnClick("TrySkill");

        GameController.GetInstance().trialSkillId = GameManager.instance.freeTrialSkillId;
        Close();
    }
}
