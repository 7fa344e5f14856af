/*
 * Base class for UI panels kept as children of the object named by parentName. Static helpers find
 * a panel by child name, instantiate it from a prefab when absent, and drive Open, Close and
 * Cancel. Cancel runs OnCancel and then Close, and Close runs OnClose and then destroys or hides
 * the object. Subclasses hook in through the On* overrides and call the base versions to keep the
 * analytics events, while the back key and clicks on the blank area both route to Cancel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panel : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// When false, a closed panel is only deactivated, so it can still be found by name and
    /// reopened.
    /// </summary>
    public bool destoryOnClosed = true;

    public bool cancelByBack = true;
    public bool cancelByClickBlank;

    /// <summary>
    /// Name of the scene object that hosts panels; every static lookup searches its direct
    /// children.
    /// </summary>
    public static string parentName = "Canvas";

    /// <summary>
    /// Replaced on each Open and called by OnClick with a button name; it may be null.
    /// </summary>
    protected System.Action<string> onClick;

    public static bool IsOpened(string name){
        var parent = GameObject.Find(parentName);
        if(parent == null){
            return false;
        }

        var panel = parent.transform.Find(name);
        return panel != null && panel.gameObject.activeSelf;
    }

    public static Panel Open(GameObject prefab, System.Action<string> onClick = null){
        var parent = GameObject.Find(parentName);
        if(parent == null){
            return null;
        }

        var panel = parent.transform.Find(prefab.name);
        if(panel == null && prefab != null){
            panel = GameObject.Instantiate(prefab).transform;
            // Renaming the clone drops Unity's "(Clone)" suffix, which is what lets Find locate it
            // by name later.
            panel.gameObject.name = prefab.name;
            panel.SetParent(parent.transform, false);
        }

        if(panel == null){
            return null;
        }

        // Deactivating first makes IsOpened false, so Open always runs OnOpen and brings the panel
        // to the front, even if it was already shown.
        panel.gameObject.SetActive(false);
        var ui = panel.GetComponent<Panel>();
        ui.Open(onClick);

        return ui;
    }

    public static Panel Open(string name, System.Action<string> onClick = null){
        var parent = GameObject.Find(parentName);
        if(parent == null){
            return null;
        }

        var panel = parent.transform.Find(name);
        // Missing panels are instantiated from GameManager's prefabs dictionary, keyed by panel
        // name.
        if(panel == null && GameManager.instance.prefabs.ContainsKey(name)){
            var prefab = GameManager.instance.prefabs[name];
            panel = GameObject.Instantiate(prefab).transform;
            panel.gameObject.name = prefab.name;
            panel.SetParent(parent.transform, false);
        }

        if(panel == null){
            Debug.LogWarning("Cannot find " + name + " prefab!");
            return null;
        }

        panel.gameObject.SetActive(false);
        var ui = panel.GetComponent<Panel>();
        ui.Open(onClick);

        return ui;
    }

    public static void Close(string name){
        var parent = GameObject.Find(parentName);
        if(parent == null){
            return;
        }

        var panel = parent.transform.Find(name);
        if(panel != null){
            var ui = panel.GetComponent<Panel>();
            ui.Close();
        }
    }

    public static void Cancel(string name){
        var parent = GameObject.Find(parentName);
        if(parent == null){
            return;
        }

        var panel = parent.transform.Find(name);
        if(panel != null){
            var ui = panel.GetComponent<Panel>();
            ui.Cancel();
        }
    }

    public static bool CancelByBack(){
        var parent = GameObject.Find(parentName);
        if(parent == null){
            return false;
        }

        // GetComponentsInChildren returns only active panels by default, in hierarchy order, so
        // walking backwards tries the front-most first. Panels with cancelByBack false are
        // skipped, so one further back may be cancelled instead.
        var panels = parent.GetComponentsInChildren<Panel>();
        for(int i=panels.Length-1; i>=0; i--){
            var ui = panels[i];
            if(ui.cancelByBack){
                ui.Cancel();
                return true;
            }
        }

        return false;
    }

    public static void CheckBackButton(System.Action finalAction = null){
        if(Input.GetKeyDown(KeyCode.Escape)){
            // finalAction runs only when Escape was pressed and no panel took the cancel.
            if(!Panel.CancelByBack() && finalAction != null){
                finalAction();
            }
        }
    }

    /// <summary>
    /// Unity's message methods stay private here, so subclasses override the OnAwake, OnStart and
    /// OnUpdate hooks instead.
    /// </summary>
    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnAwake(){
        
    }

    protected virtual void OnStart(){

    }

    protected virtual void OnUpdate(){

    }

    public virtual bool IsOpened(){
        return this.gameObject.activeSelf;
    }

    public virtual void Open(System.Action<string> onClick = null){
        this.onClick = onClick;

        // On a panel that is already open, this only replaces the callback; otherwise OnOpen runs
        // before activation.
        if(!IsOpened()){
            OnOpen();

            this.gameObject.SetActive(true);
            // The last sibling draws on top and is also the first one tried by CancelByBack.
            this.transform.SetAsLastSibling();
        }
    }

    public virtual void Close(){
        if(IsOpened()){
            OnClose();

            // Destroy takes effect at the end of the frame, so the object can still be found by
            // name until then.
            if(destoryOnClosed){
                Destroy(this.gameObject);
            }else{
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// OnCancel runs before Close, so a subclass sees the cancel first and then also gets OnClose.
    /// </summary>
    public virtual void Cancel(){
        if(IsOpened()){
            OnCancel();

            Close();
        }
    }

    protected virtual void OnOpen(){
        // name is the GameObject name, so events are keyed by the panel's child name.
        EzAnalytics.LogEvent(name, "Open");
    }

    protected virtual void OnClose(){
        EzAnalytics.LogEvent(name, "Close");
    }

    protected virtual void OnCancel(){
        // Reports the cancel to the callback as the button "Cancel".
        OnClick("Cancel");
    }

    public void OnClick(string button){
        EzAnalytics.LogEvent(name, "Click", button);

        if(onClick != null){
            onClick(button);    
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // Only a press directly on the panel's own object counts, not one on its children such as
        // an inner dialog.
        if(cancelByClickBlank && eventData.pointerEnter == this.gameObject){
            Cancel();
        }
    }
}
