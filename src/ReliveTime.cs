/*
 * Counts a label down in whole seconds while a fill-amount tween runs. The label starts at the
 * tween's duration, and closeEvent fires on OnTweenComplete unless SetStop was called first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ReliveTime : MonoBehaviour
{
    public UnityEvent closeEvent;

    private Text timeText;
    private TweenFillAmount tween;
    private float currentTime;
    private bool stoped = false;

	void Start ()
    {
        timeText = transform.Find("Text").GetComponent<Text>();
        tween = transform.Find("Circle").GetComponent<TweenFillAmount>();
        currentTime = tween.time;

        timeText.text = currentTime + "";

        tween.onValueUpdate.AddListener((float time) => 
        {
            if (stoped)
            {
                tween.Stop();
            }
            else if (tween.time * time < currentTime - 1 + 0.01f)
            {
                currentTime--;

                timeText.text = currentTime + "";
            }
        });
	}

    void Update()
    {
    }

    public void OnTweenComplete()
    {
        if (!stoped)
        {
            closeEvent.Invoke();
        }
    }

    public void SetStop()
    {
        stoped = true;
    }
}
