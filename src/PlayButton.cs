/*
 * Makes the attached Button load the Game scene when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() => {
            GameManager.instance.LoadScene("Game");
        });
    }
}
