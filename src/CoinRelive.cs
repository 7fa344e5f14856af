/*
 * A revive button labeled with its coin cost. It is enabled, with the cover hidden, only if the
 * player's coins covered the cost when Start ran. A click spends the coins, revives, and fires
 * closeEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CoinRelive : MonoBehaviour
{
	public UnityEvent closeEvent;

	Button button;
	GameObject cover;
	Text text;

	void Start()
	{
		text = transform.Find("Text").GetComponent<Text>();
		text.text = Localization.GetText("CoinRevive") + " x " + GameManager.instance.coinReviveCost;
		cover = transform.Find("Cover").gameObject;

		button = GetComponent<Button>();
		// Checked only once here, so later coin changes don't update the button.
		button.interactable = GameManager.instance.playerCoins >= GameManager.instance.coinReviveCost;
		cover.SetActive(!button.interactable);
	
		button.onClick.AddListener(delegate()
		{
			EzAnalytics.LogEvent("Revive", "Coin", string.Empty, 0L);

			GameManager.instance.UseCoins(GameManager.instance.coinReviveCost);
			GameController.GetInstance().Revive();
			
			closeEvent.Invoke();
		});
	}

	void Update()
	{

	}
}
