/*
 * Clicking the button loads the Shop scene through GameManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
	void Start ()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.instance.LoadScene("Shop");
        });
	}
}
