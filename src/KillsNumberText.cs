/*
 * Each time the object is enabled, counts the number display up from zero to the player's current
 * kills.
 */
using UnityEngine;

public class KillsNumberText : MonoBehaviour
{
    NumberText kills;

    void Awake()
    {
        kills = this.GetComponent<NumberText>();
    }

    void OnEnable(){
        kills.Reset();
        kills.Tween(GameController.GetInstance().player.kills);
    }

    void Update()
    {
        
    }
}
