/*
 * Nickname field that switches game modes on special passwords and otherwise stores the text as
 * the player name. Start resets to normal mode and then, after platform sign-in, fills the field
 * from the stored name. The platform user name is taken only when no name is stored yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputNickname : MonoBehaviour
{
    InputField inputText;

    void Start()
    {
        GameManager.instance.SetNormalMode();

        inputText = this.GetComponent<InputField>();
        // Mode and name are applied only when editing ends, not on each keystroke.
        inputText.onEndEdit.AddListener(text => {
            UpdateText(text);
        });


        Social.localUser.Authenticate(success => {
            if(success){
                if(string.IsNullOrEmpty(GameManager.instance.playerName)){
                    GameManager.instance.UpdatePlayerName(Social.localUser.userName);    
                }
            }
            else{
                GameManager.instance.FixupPlayerName();
            }


            inputText.text = GameManager.instance.playerName;
        });
    }

    void UpdateText(string text){
        // Password texts come from localization, so they follow the current language, and a
        // matching password is never saved as the name.
        if(text == Localization.GetText("BravePassword")){
            GameManager.instance.SetBraveMode();
        }else if(text == Localization.GetText("TreasurePassword")){
            GameManager.instance.SetTreasureMode();
        }else{
            GameManager.instance.SetNormalMode();
            GameManager.instance.UpdatePlayerName(text);
        }
    }
}
