/*
 * A shop button that logs the event and opens rating; a successful rating grants 10 coins. The
 * button hides itself every frame once GameManager reports the game rated.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CoinRate : MonoBehaviour
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.AddListener(delegate()
		{			
			EzAnalytics.LogEvent("Shop", "RateForCoins", "CoinRate", 0L);

			GameManager.instance.GotoRate(RateSuccessed, null);
		});
	}

	public void RateSuccessed()
	{
		Debug.Log("RateSuccessed called");
		GameManager.instance.GainCoins(10, "RateInShop");
	}

	void Update()
	{
		if (GameManager.instance.rated)
		{
			gameObject.SetActive(false);
		}
	}
}
