/*
 * Each time the object is enabled, restarts the NumberText at zero and tweens it toward the
 * player's score.
 */
using UnityEngine;

public class ScoreNumberText : MonoBehaviour
{
    NumberText score;

	void Awake()
	{
        score = GetComponent<NumberText>();
	}

	void OnEnable()
	{
        score.Reset(0);
        score.Tween(GameController.GetInstance().player.score);
	}

    void Update()
    {
    }
}
