/*
 * Promo panel that loads the remote promo image and sends the player to the promo on Download. It
 * can be dismissed by clicking the blank area only when the promo is not forced.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoPanel : Panel
{
    protected override void OnStart()
    {
        base.OnStart();

        var image = this.GetComponentInChildren<WebImage>();
        image.Load(GameManager.instance.promoImage);

        this.cancelByClickBlank = !EzRemoteConfig.promoForce;
    }

    public void Download(){
        OnClick("Download");

        GameManager.instance.GotoPromo();
        Close();
    }
}
