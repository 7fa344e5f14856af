/*
 * A shop button that logs the event, then opens the share flow through GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CoinShare : MonoBehaviour
{
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.AddListener(delegate()
		{			
			EzAnalytics.LogEvent("Shop", "Share", "CoinShare", 0L);

			GameManager.instance.OpenShareVirus();
		});
	}
}
