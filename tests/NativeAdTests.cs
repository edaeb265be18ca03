/*
 * Each test builds a native ad panel in code, registers the ad to serve for its placement ID in
 * AdLoader.served, then requests and advances time with HandScene.Run or Player.Tick. Shown
 * reports which of the Ad, CrossPromo and Loading holders is active, and the Text and RawImage
 * children are read to check what was filled in. The panel's root stays inactive while its fields
 * are wired, so that the panel wakes only once they are all set.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NativeAdTests : SceneTest
{
    /// <summary>
    /// Shared texture objects let Assert.Same tell which ad texture reached which RawImage.
    /// </summary>
    static readonly Texture2D iconTexture = new Texture2D(4, 4), logoTexture = new Texture2D(2, 2), imageTexture = new Texture2D(8, 4);

    /// <summary>
    /// Without an icon the ad is incomplete, and the panels must drop it or hide the icon.
    /// </summary>
    static UnifiedNativeAd Ad(bool withIcon) => new UnifiedNativeAd
    {
        headline = "Headline", callToAction = "Install", icon = withIcon ? iconTexture : null, adChoicesLogo = logoTexture, images = { imageTexture }
    };

    // Builds the panel's objects as its prefab would, then wakes it.
    static T Panel<T>(string placementID, bool hasDualAd, System.Action<T> setUp = null) where T : NativeAdBase
    {
        GameObject root = new GameObject("Panel");
        // While the root is inactive, AddComponent does not wake the panel, so Awake runs only at
        // SetActive(true) below, after every field is set.
        root.SetActive(false);
        T panel = root.AddComponent<T>();
        panel.placementID = placementID;
        panel.hasDualAd = hasDualAd;
        panel.hasCoverPhoto = true;
        panel.admobNativeAdHolder = Child(root, "Ad");
        panel.crossPromoNativeAdHolder = Child(root, "CrossPromo");
        panel.loadingHolder = Child(root, "Loading");
        panel.icon = Child(panel.admobNativeAdHolder, "Icon", typeof(RawImage));
        panel.adChoice = Child(panel.admobNativeAdHolder, "AdChoice", typeof(RawImage));
        panel.titleText = Child(panel.admobNativeAdHolder, "Title", typeof(Text));
        panel.callToActionText = Child(panel.admobNativeAdHolder, "CallToAction", typeof(Text));
        panel.cover = new List<GameObject> { Child(panel.admobNativeAdHolder, "Cover", typeof(RawImage)) };
        setUp?.Invoke(panel);
        root.SetActive(true);
        return panel;
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Joins the names of the active holders with ", ", so "Ad" means the ad holder alone is
    /// active, and none gives an empty string.
    /// </summary>
    static string Shown(NativeAdBase panel) => string.Join(", ", new[] { panel.admobNativeAdHolder, panel.crossPromoNativeAdHolder, panel.loadingHolder }
        .Where(holder => holder.activeSelf).Select(holder => holder.name));

    static Texture TextureOf(GameObject gameObject) => gameObject.GetComponent<RawImage>().texture;

    [Fact]
    public void MaskPanelFillsAFullAdAndDropsOneWithoutItsIcon()
    {
        AdLoader.served["mask"] = Ad(true);
        NativeAdMask panel = Panel<NativeAdMask>("mask", true);
        panel.RequestNativeAd();
        Assert.Equal("Loading", Shown(panel));
        HandScene.Run(0.2f);
        Assert.Equal("Ad", Shown(panel));
        Assert.Equal("Headline", panel.titleText.GetComponent<Text>().text);
        Assert.Equal("Install", panel.callToActionText.GetComponent<Text>().text);
        Assert.Same(iconTexture, TextureOf(panel.icon));
        Assert.Same(logoTexture, TextureOf(panel.adChoice));
        Assert.Same(imageTexture, TextureOf(panel.cover[0]));

        // A new request clears the old text and textures at once, and an ad without its icon is
        // dropped in favour of CrossPromo.
        AdLoader.served["mask"] = Ad(false);
        panel.RequestNativeAd();
        Assert.Null(panel.titleText.GetComponent<Text>().text);
        Assert.Null(TextureOf(panel.icon));
        Assert.Null(TextureOf(panel.cover[0]));
        HandScene.Run(0.2f);
        Assert.Equal("CrossPromo", Shown(panel));
    }

    [Theory]
    [InlineData(true, "CrossPromo")]
    [InlineData(false, "Loading")]
    public void MaskPanelWithNoFillFallsBackToCrossPromoOnlyWithADualAd(bool hasDualAd, string shown)
    {
        // No ad is registered for the placement here, so the load fails; the panel falls back to
        // CrossPromo only when it has a dual ad.
        NativeAdMask panel = Panel<NativeAdMask>("mask", hasDualAd);
        panel.RequestNativeAd();
        HandScene.Run(0.2f);
        Assert.Equal(shown, Shown(panel));
    }

    [Fact]
    public void StaticPanelRequestsWhenItWakesAndHidesAMissingIcon()
    {
        AdLoader.served["static"] = Ad(false);
        // With requestAdAtAwake the request starts as the panel wakes, so Loading shows as soon as
        // Panel returns. A missing icon here hides the icon object but keeps the ad.
        NativeAdStatic panel = Panel<NativeAdStatic>("static", true, p => p.requestAdAtAwake = true);
        Assert.Equal("Loading", Shown(panel));
        HandScene.Run(0.2f);
        Assert.Equal("Ad", Shown(panel));
        Assert.False(panel.icon.activeSelf);
        Assert.Equal("Headline", panel.titleText.GetComponent<Text>().text);
    }

    [Fact]
    public void ScrollPanelShowsItsAdOnScreenAndRequestsOneAtATimeOffScreen()
    {
        AdLoader.served["scroll"] = Ad(true);
        NativeAdScroll panel = Panel<NativeAdScroll>("scroll", true, p => p.requestAdAtAwake = true);
        // SetVisible drives the panel's on-screen state.
        SpriteRenderer screen = panel.GetComponent<SpriteRenderer>();
        screen.SetVisible(true);
        // On screen before the load ends, CrossPromo shows, and the ad replaces it once loaded.
        Assert.Equal("CrossPromo", Shown(panel));
        HandScene.Run(0.2f);
        Assert.Equal("Ad", Shown(panel));

        // Going off screen starts a new request (Loading), and coming back before it ends shows
        // CrossPromo. Going off again starts no second request, and the ad that arrives while off
        // screen shows only once the panel is back on screen.
        screen.SetVisible(false);
        Assert.Equal("Loading", Shown(panel));
        screen.SetVisible(true);
        Assert.Equal("CrossPromo", Shown(panel));
        screen.SetVisible(false);
        Assert.Equal("CrossPromo", Shown(panel));
        HandScene.Run(0.2f);
        Assert.Equal("CrossPromo", Shown(panel));
        screen.SetVisible(true);
        Assert.Equal("Ad", Shown(panel));
    }

    [Fact]
    public void ScrollPanelShowsCrossPromoAMomentAfterAFailedLoad()
    {
        NativeAdScroll panel = Panel<NativeAdScroll>("scroll", true, p => p.requestAdAtAwake = true);
        // A failed load still shows Loading after the first frame and switches to CrossPromo one
        // frame later.
        Player.Tick(HandScene.Frame);
        Assert.Equal("Loading", Shown(panel));
        Player.Tick(HandScene.Frame);
        Assert.Equal("CrossPromo", Shown(panel));
    }
}
