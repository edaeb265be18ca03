/*
 * Tests unlocking a locked nail shape through the rewarded-video dialog. Start optionally adds a
 * served video, loads the scene and runs it for 0.2 seconds. Locked reads whether an item's Lock
 * overlay is active. The cases are a successful unlock that survives a reload, a missing video
 * that shows a message, and a second lock tapped while an unlock is pending.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnlockTests : SceneTest
{
    const string Lock = "PopUps/PopUpNailShapes/AnimationHolder/Body/ContentHolder/Item{0}/Lock";
    const string Dialog = "PopUps/PopUpDialog2";
    const string Yes = Dialog + "/AnimationHolder/Body/ButtonsHolder/ButtonYes";
    HandScene scene;

    void Start(bool videoServed)
    {
        // The video is added before HandScene.Load runs.
        if (videoServed)
            RewardBasedVideoAd.served.Add("rewarded-video");
        scene = HandScene.Load();
        HandScene.Run(0.2f);
    }

    bool Locked(int item) => scene.canvas.transform.Find(string.Format(Lock, item)).gameObject.activeSelf;

    [Fact]
    public void ARewardedVideoUnlocksTheNailShapeForGood()
    {
        Start(true);
        scene.Click(string.Format(Lock, 2));
        Transform dialog = scene.canvas.transform.Find(Dialog);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Watch video ad?", TextOf(dialog, "AnimationHolder/Body/HeaderHolder/TextHeader"));
        Assert.Equal("Watch video ad to unlock?", TextOf(dialog, "AnimationHolder/Body/ContentHolder/TextBG/TextMessage"));

        scene.Click(Yes);
        // A value of 0 in lockedItems marks item 2 as unlocked. Item 3 stays locked, so only the
        // tapped item changes.
        Assert.Equal(0, scene.nailShapes.lockedItems[2]);
        Assert.False(Locked(2));
        Assert.True(Locked(3));
        Assert.False(AdsManager.unlockingInProgress);

        // Reloading without resetting PlayerPrefs shows that the unlock was saved, not only
        // applied to the loaded scene.
        scene = HandScene.Load();
        Player.Tick(HandScene.Frame);
        Assert.False(Locked(2));
    }

    [Fact]
    public void WithNoVideoServedTheItemStaysLocked()
    {
        Start(false);
        scene.Click(string.Format(Lock, 2));
        scene.Click(Yes);
        Assert.True(scene.menu.popUpMessage.activeSelf);
        Assert.Equal("Sorry", scene.menu.popUpMessageTitleText.text);
        Assert.Equal("Video is currently unavailable, please try again later.", scene.menu.popUpMessageCustomMessageText.text);
        Assert.True(Locked(2));
    }

    [Fact]
    public void ALockTappedWhileAnUnlockIsInProgressDoesNothing()
    {
        Start(true);
        scene.Click(string.Format(Lock, 2));
        Transform dialog = scene.canvas.transform.Find(Dialog);
        // Calling onClick directly, unlike scene.Click at the Yes button in the first test, leaves
        // unlockingInProgress set.
        dialog.Find("AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.Invoke();
        Assert.True(AdsManager.unlockingInProgress);
        // The dialog is hidden by hand, so the later check shows that the tap on item 3 did not
        // reopen it.
        dialog.gameObject.SetActive(false);

        scene.Click(string.Format(Lock, 3));
        Assert.False(dialog.gameObject.activeSelf);
        Assert.False(Locked(2));
        Assert.True(Locked(3));
    }
}
