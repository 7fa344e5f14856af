/*
 * A shop button that plays a rewarded video and grants the amount the callback passes. A toast
 * appears if the video cannot be shown.
 */
using UnityEngine;
using UnityEngine.UI;


public class CoinVideo : MonoBehaviour
{
	void Awake()
	{
		GameManager.instance.CheckShareResult();
	}

	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.AddListener(delegate()
		{			
			EzAnalytics.LogEvent("Shop", "Reward", "CoinVideo", 0L);

			bool result = EzAds.ShowRewardedVideo(OnVideoRewarded, null);
			if (!result)
			{
				GameManager.instance.ShowToast(Localization.GetText("VideoNoTLoad"));
			}
		});
	}

	void OnVideoRewarded(int amount)
	{
		GameManager.instance.GainCoins(amount, "RewardedVideoFromShop");
	}
}
