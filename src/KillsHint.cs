/*
 * Kill hint that pops in, drifts up while fading, and then hands itself back to the game
 * controller for reuse. Awake records the starting transform and the colour of the Kill text so
 * that Reset can restore them before the next showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillsHint : MonoBehaviour
{
    Text text;
    Text killText;
    Color killTextColor;

    Vector3 localScale;
    Vector3 localPosition;

    void Awake()
    {
        text = this.GetComponent<Text>();
        killText = this.transform.Find("Kill").GetComponent<Text>();
        // Saved before any fade so that Reset can undo the alpha change.
        killTextColor = killText.color;

        localPosition = this.transform.localPosition;
        localScale = this.transform.localScale;

        Reset();
    }

    public void Reset(){
        transform.localPosition = localPosition;
        transform.localScale = localScale;
        killText.color = killTextColor;
    }

    public void Show(string label, Color color){
        text.text = label;
        text.color = color;

        // Pops to full scale with an overshoot ease, and iTween then calls OnScaledComplete by its
        // method name.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnScaledComplete"));
    }

    public void OnScaledComplete(){
        // The move and the fade run together, but only the fade's completion triggers OnComplete,
        // which passes the hint to RecycleKillsHint.
        iTween.MoveBy(this.gameObject, iTween.Hash("y", 50f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time", 1, "oncomplete", "OnComplete"));
    }

    public void OnComplete(){
        GameController.GetInstance().RecycleKillsHint(this);
    }
}
