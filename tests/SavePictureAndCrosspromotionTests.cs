/*
 * Tests the save-picture dialog and the crosspromotion offerwall buttons, starting from the
 * cleared engine state that SceneTest sets up. The dialog test opens the dialog and clicks one of
 * its buttons. It then compares the number of PNG files in persistent storage before and after the
 * click. The offerwall tests build an Android crosspromotion with two app buttons, click them and
 * check the exact sequence of URLs in Application.openedURLs.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SavePictureAndCrosspromotionTests : SceneTest
{
    /// <summary>
    /// Counts only PNG files directly in the persistent data path. SceneTest does not clear these
    /// files, so the dialog test compares counts instead of assuming the folder starts empty.
    /// </summary>
    static int Pictures() => Directory.GetFiles(Application.persistentDataPath, "*.png").Length;

    [Theory]
    [InlineData("ButtonYes", 1)]
    [InlineData("ButtonNo", 0)]
    public void TheSavePictureDialogSavesOnYesOnlyAndCloses(string button, int saved)
    {
        HandScene scene = HandScene.Load();
        Player.Tick(HandScene.Frame);
        scene.Click("ButtonSavePicture");
        Assert.True(scene.savePicture.dialog.activeSelf);

        int before = Pictures();
        scene.Click("DialogSavePicture/" + button);
        // ButtonYes must add exactly one PNG file, and ButtonNo must leave the count unchanged.
        Assert.Equal(before + saved, Pictures());
        Assert.False(scene.savePicture.dialog.activeSelf);
    }

    static Button[] Offerwall()
    {
        // This identifier becomes utm_source in Referral, so both offerwall tests depend on it.
        Application.identifier = "com.example.handscene";
        Crosspromotion crosspromotion = new GameObject("Crosspromotion").AddComponent<Crosspromotion>();
        crosspromotion.promotionData = ScriptableObject.CreateInstance<CrosspromotionSettings>();
        crosspromotion.promotionData.Platform = CrossPromotionSetup.Platforms.Android;
        Button[] buttons = new Button[2];
        for (int i = 0; i < 2; i++)
        {
            CrosspromotionOfferwallApp app = new GameObject("App" + i).AddComponent<CrosspromotionOfferwallApp>();
            app.bundle = "com.example.app" + i;
            buttons[i] = app.GetComponent<Button>();
        }
        return buttons;
    }

    /// <summary>
    /// The suffix is appended to every opened store page.
    /// </summary>
    const string Referral = "&referrer=utm_source=com.example.handscene&utm_medium=Offerwall";

    [Fact]
    public void InTheEditorAClickOpensTheWebStorePageWithTheReferralOnce()
    {
        Application.isEditor = true;
        Button[] buttons = Offerwall();
        buttons[0].onClick.Invoke();
        // Each click opens the page again, so two clicks give two identical URLs. The referral
        // still appears only once in each URL.
        buttons[0].onClick.Invoke();
        string page = "https://play.google.com/store/apps/details?id=com.example.app0" + Referral;
        Assert.Equal(new[] { page, page }, Application.openedURLs);
    }

    [Fact]
    public void OnAndroidEachButtonOpensItsOwnMarketPage()
    {
        Application.isEditor = false;
        Button[] buttons = Offerwall();
        buttons[1].onClick.Invoke();
        buttons[0].onClick.Invoke();
        // Entries follow click order, button 1 before button 0, and each URL carries its own
        // bundle.
        Assert.Equal(new[] { "market://details?id=com.example.app1" + Referral, "market://details?id=com.example.app0" + Referral }, Application.openedURLs);
    }
}
