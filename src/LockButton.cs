/*
 * Offers a video ad to unlock an item through a shared confirmation pop-up, and wires its Yes
 * button to record which item is being unlocked and start the reward video, or to show a "Sorry"
 * message when no video is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LockButton : MonoBehaviour
{
    public void UnlockItem()
    {
        // Leaves while an unlock is already running, so the dialog is not reopened mid-unlock.
        if (AdsManager.unlockingInProgress)
            return;
        AdsManager.Instance.IsVideoRewardAvailable();

        Transform canvasHolder = GameObject.Find("Canvas").transform;
        Transform popUpDialog2 = canvasHolder.Find("PopUps/PopUpDialog2");
        popUpDialog2.Find("AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = "Watch video ad to unlock?";
        popUpDialog2.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = "Watch video ad?";

        UnityEvent theEvent = popUpDialog2.Find("AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick;
        // The dialog and its Yes button are shared, so earlier handlers from other lock buttons
        // must be removed or they would fire too.
        theEvent.RemoveAllListeners();
        theEvent.AddListener(
            () =>
            {
                // The item is identified by the name of the lock's fifth ancestor and by its
                // parent's position among siblings, the same order the locked-item flags use.
                GlobalVariables.popUpName = transform.parent.parent.parent.parent.parent.name;
                GlobalVariables.itemToUnlock = transform.parent.GetSiblingIndex();

                if (AdsManager.videoReady == true) {
                    StartUnlockForVideo();
                    AdsManager.Instance.IsVideoRewardAvailable();
                }
                else if (canvasHolder != null) {
                    canvasHolder.GetComponent<MenuManager>().ShowPopUpMessageTitleText("Sorry");
                    canvasHolder.GetComponent<MenuManager>().ShowPopUpMessageCustomMessageText("Video is currently unavailable, please try again later.");
                }
            });
        canvasHolder.GetComponent<MenuManager>().ShowPopUpMenu(popUpDialog2.gameObject);
    }

    private void StartUnlockForVideo()
    {
        AdsManager.Instance.ShowVideoReward();
    }
}
