/*
 * Keeps one ToastManager and hands out Toast instances. Create pops a pushed Toast and reactivates
 * it, or loads and instantiates the Toast resource under this object. Recycle pushes a Toast for
 * later reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToastManager : MonoBehaviour
{
    private static ToastManager _instance;
    private GameObject toastPrefab;
    private Stack toasts = new Stack();

    public static ToastManager GetInstance()
    {
        if (_instance == null)
        {
            // Finds a manager in the scene first, and only if none exists adds one to the object
            // named Canvas.
            _instance = GameObject.FindObjectOfType<ToastManager>();
            if (_instance == null)
            {
                _instance = GameObject.Find("Canvas").AddComponent<ToastManager>();
            }
        }
        return _instance;
    }

    public Toast Create()
    {
        Toast toast = null;
        if (toasts.Count > 0)
        {
            // A reused toast keeps whatever position it had; Toast.Reset restores the start
            // position.
            toast = toasts.Pop() as Toast;
            toast.gameObject.SetActive(true);
        }
        else
        {
            if (toastPrefab == null)
            {
                // The prefab is loaded from Resources on first use and cached.
                toastPrefab = Resources.Load<GameObject>("Toast");
            }
            GameObject obj = GameObject.Instantiate(toastPrefab);
            obj.name = toastPrefab.name;
            toast = obj.GetComponent<Toast>();
            toast.transform.SetParent(transform, false);
        }
        return toast;
    }

    public void Recycle(Toast toast)
    {
        toasts.Push(toast);
    }
}
