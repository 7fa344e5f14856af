/*
 * Home-screen rate button that logs a Home/Rate analytics event and then calls GotoRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateButton : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() => {
            EzAnalytics.LogEvent("Home", "Rate", string.Empty);

            GameManager.instance.GotoRate();
        });
    }
}
