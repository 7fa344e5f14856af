/*
 * Short on-screen message from a pooled or new prefab instance. Show slides it up 30 units while
 * fading in over 0.5 s, then fades out over 1 s and destroys the object. Awake records the start
 * position so Reset can put it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    private Image bg;
    private Text text;
    private Vector3 localPosition;

    void Awake()
    {
        bg = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        localPosition = transform.localPosition;
    }

    public void Reset()
    {
        transform.localPosition = localPosition;
    }

    public static void ShowMessage(string message)
    {
        Toast toast = ToastManager.GetInstance().Create();
        toast.Show(message);
    }

    public void Show(string message)
    {
        text.text = message;
        // The move and the fade-in run together for 0.5 s; the fade-out starts only when the
        // fade-in completes.
        iTween.MoveBy(gameObject, iTween.Hash("y", 30f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnShowComplete"));
    }

    public void OnAlphaUpdate(float alpha)
    {
        // The background reaches only a quarter of the text's alpha, so it stays translucent.
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, alpha / 4);
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    }

    public void OnShowComplete()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "OnAlphaUpdate", "oncomplete", "OnComplete"));
    }

    public void OnComplete()
    {
        Destroy(gameObject);
    }
}
