/*
 * Shows the player's coin count, easing the displayed number toward the real one each frame.
 * UpdateValue snaps it immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinText : MonoBehaviour
{
	Text text;
	int value;
	float fValue;

	void Awake()
	{
		text = GetComponent<Text>();
	}

	void Start()
	{
		UpdateValue();
	}
	
	void Update()
	{
		// The gap shrinks by deltaTime * 4 per frame, which is about 7% at 60 fps.
		fValue = Mathf.Lerp(fValue, GameManager.instance.playerCoins, Time.deltaTime * 4f);
		value = Mathf.RoundToInt(fValue);
		text.text = value.ToString();
	}

	public void UpdateValue()
	{
		value = GameManager.instance.playerCoins;
		fValue = value;
		text.text = value.ToString();
	}
}
