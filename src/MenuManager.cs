/*
 * Fills the message pop-up's title or message text and then activates the pop-up. Each setter
 * leaves the other text unchanged, and nothing here hides a pop-up again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the canvas's pop-ups and the message pop-up's texts.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameObject popUpMessage;
    public Text popUpMessageTitleText;
    public Text popUpMessageCustomMessageText;

    public void ShowPopUpMenu(GameObject popUp){
        popUp.SetActive(true);
    }

    public void ShowPopUpMessageTitleText(string title){
        popUpMessageTitleText.text = title;
        ShowPopUpMenu(popUpMessage);
    }

    public void ShowPopUpMessageCustomMessageText(string message){
        popUpMessageCustomMessageText.text = message;
        ShowPopUpMenu(popUpMessage);
    }
}
