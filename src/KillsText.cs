/*
 * Shows the player's kill count by rewriting the Text every frame from the game controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillsText : MonoBehaviour
{
    Text text;

    void Start()
    {
        text = this.GetComponent<Text>();
    }

    void Update()
    {
        text.text = GameController.GetInstance().player.kills.ToString();
    }
}
