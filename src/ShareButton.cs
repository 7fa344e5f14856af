/*
 * Clicking the button logs a Home/Share analytics event, then asks GameManager to share the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour
{
	void Start ()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            EzAnalytics.LogEvent("Home", "Share", string.Empty, 0);

            GameManager.instance.ShareApp();
        });
	}
}
