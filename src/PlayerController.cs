/*
 * Player input for the snake: the joystick direction sets the target heading, and the Skill button
 * or Space keeps the skill on while held.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : SnakeController
{
    protected override void OnUpdate()
    {
        base.OnUpdate();

        var direction = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
        // A centred stick keeps the previous target heading rather than turning toward 0 degrees.
        if(direction.magnitude > Mathf.Epsilon){
            snake.targetAngle = GameUtil.NormalizeAngle(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }

        // Press activates and release deactivates, so the skill stays on only while the button is
        // held.
        if(CrossPlatformInputManager.GetButtonDown("Skill") || Input.GetKeyDown(KeyCode.Space)){
            skill.Activate();
        }else if(CrossPlatformInputManager.GetButtonUp("Skill") || Input.GetKeyUp(KeyCode.Space)){
            skill.Deactivate();
        }
    }
}
