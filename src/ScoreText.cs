/*
 * Rewrites the label with the player's current score every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{
    Text text;

	void Start ()
    {
        text = GetComponent<Text>();
	}

	void Update ()
    {
        text.text = GameController.GetInstance().player.score.ToString();
	}
}
