/*
 * Loading overlay under the Canvas that hides itself after a timeout. The static helpers find it
 * by the child name LoadingPanel, create it from the prefab on first use, and reset its timer each
 * time loading starts.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    public float timeout = 3;

    float loadingTime;

    void Start()
    {
        loadingTime = 0;
    }

    void Update()
    {
        loadingTime += Time.deltaTime;
        // With a timeout of 3, the panel hides on the first frame past 3 seconds, and resetting
        // the timer prepares it for the next showing.
        if(loadingTime > timeout){
            this.gameObject.SetActive(false);
            loadingTime = 0;
        }
    }  


    public static bool IsLoading(){
        var panel = GameObject.Find("Canvas").transform.Find("LoadingPanel");
        return (panel != null && panel.gameObject.activeSelf);
    }

    public static void StartLoading(float timeout){
        // A panel that is already visible keeps its own timeout and elapsed time, so a new request
        // does not extend it.
        if(IsLoading()){
            return;
        }

        var canvas = GameObject.Find("Canvas").transform;
        var panel = canvas.Find("LoadingPanel");
        if(panel == null){
            panel = GameObject.Instantiate(GameManager.instance.loadingPanelPrefab).transform;
            // Naming the instance after the prefab lets later Find("LoadingPanel") calls locate
            // it, which requires the prefab to carry that name.
            panel.name = GameManager.instance.loadingPanelPrefab.name;
            panel.SetParent(canvas, false);
        }else{
            panel.gameObject.SetActive(true);
        }

        var loadingPanel = panel.GetComponent<LoadingPanel>();
        loadingPanel.timeout = timeout;
        // Reset here because Start runs only once per object, and a panel hidden by StopLoading
        // would otherwise keep its old elapsed time.
        loadingPanel.loadingTime = 0;
    }

    public static void StopLoading(){
        var canvas = GameObject.Find("Canvas").transform;
        var panel = canvas.Find("LoadingPanel");
        if(panel != null){
            panel.gameObject.SetActive(false);
        }
    }
}
