using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts with nothing saved, loaded or served.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Player.Unload();
        PlayerPrefs.DeleteAll();
        AdLoader.served.Clear();
        RewardBasedVideoAd.served.Clear();
        Application.openedURLs.Clear();
    }

    protected static string TextOf(Transform holder, string path) => holder.Find(path).GetComponent<Text>().text;
}
