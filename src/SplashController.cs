using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Meant to be called when the splash finishes, e.g. from an animation event.
    /// </summary>
    public void OnSplashComplete()
    {
        SceneManager.LoadSceneAsync("Home");
    }
}
