/*
 * Revive button backed by a rewarded video. It is clickable only if a video was loaded when Start
 * ran. A click logs an event, fires setStopEvent and plays the video. The reward callback revives
 * through GameController and closes; the other callback only closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoRelive : MonoBehaviour
{
    public UnityEvent closeEvent;
    public UnityEvent setStopEvent;

    Button button;
    GameObject cover;

    void Start()
    {
        cover = transform.Find("Cover").gameObject;
        button = GetComponent<Button>();
        // Checked once at Start; a video that loads later does not enable the button.
        button.interactable = EzAds.IsRewardedVideoLoaded();
        // Cover shows while the button is disabled.
        cover.gameObject.SetActive(!button.interactable);
        button.onClick.AddListener(delegate
            {
                EzAnalytics.LogEvent("Revive", "video", string.Empty, 0);
                setStopEvent.Invoke();
                EzAds.ShowRewardedVideo(delegate(int amount)
                    {
                        GameController.GetInstance().Revive();
                        closeEvent.Invoke();
                    }
                , delegate
                    {
                        closeEvent.Invoke();
                    }
                );
            });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
