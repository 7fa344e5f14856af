/*
 * A floating coin label tinted with the player's skin color. Show moves it up 30 units while
 * fading it out over one second. It then grants one coin and returns itself to the controller.
 * Reset restores the position and colors cached in Start, so the label can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinHint : MonoBehaviour
{
	Text text;
	Image coin;

	Color textColor;
	Color coinColor;

	Vector3 localPosition;

	void Start()
	{
		text = GetComponent<Text>();
		coin = GetComponentInChildren<Image>();
		localPosition = transform.localPosition;

		textColor = GameController.GetInstance().player.skin.color;
		coinColor = coin.color;
		
		Reset();
	}

	public void Reset()
	{
		transform.localPosition = localPosition;
		coin.color = coinColor;
		text.color = textColor;
	}

	public void Show()
	{
		iTween.MoveBy(gameObject, iTween.Hash("y", 30f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnComplete"));
	}

	public void OnAlphaUpdate(float alpha)
	{
		coin.color = new Color(coin.color.r, coin.color.g, coin.color.b, alpha);
		text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
	}
	
	public void OnComplete()
	{
		GameManager.instance.GainCoins(1, string.Empty);

		GameController.GetInstance().RecycleCoinHint(this);
	}
}
