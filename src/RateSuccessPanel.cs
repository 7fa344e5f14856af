/*
 * Confirmation shown after a rating reward; closing or cancelling it ends the game through
 * GameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateSuccessPanel : Panel
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnClose()
    {
        base.OnClose();

        GameController.GetInstance().GameOver();
    }
}
