/*
 * Makes the attached Button load the Home scene when clicked, adding the listener once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeButton : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() => {
            GameManager.instance.LoadScene("Home");
        });
    }

    void Update()
    {
        
    }
}
