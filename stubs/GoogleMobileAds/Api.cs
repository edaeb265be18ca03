// Stand-in of the mobile ads SDK, which is not rebuilt: it serves only what the host handed it for an
// ad unit, else "No fill", and answers on a later frame as the SDK does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class UnifiedNativeAdEventArgs : EventArgs
    {
        public UnifiedNativeAd nativeAd;
    }

    public class Reward : EventArgs { }

    public class UnifiedNativeAd
    {
        // Host side: the ad's own assets.
        public string headline, callToAction;
        public Texture2D icon, adChoicesLogo;
        public List<Texture2D> images = new List<Texture2D>();

        public string GetHeadlineText() => headline;
        public string GetCallToActionText() => callToAction;
        public Texture2D GetIconTexture() => icon;
        public Texture2D GetAdChoicesLogoTexture() => adChoicesLogo;
        public List<Texture2D> GetImageTextures() => images;
        public bool RegisterIconImageGameObject(GameObject gameObject) => gameObject != null;
        public bool RegisterAdChoicesLogoGameObject(GameObject gameObject) => gameObject != null;
        public bool RegisterHeadlineTextGameObject(GameObject gameObject) => gameObject != null;
        public bool RegisterCallToActionGameObject(GameObject gameObject) => gameObject != null;
        public int RegisterImageGameObjects(List<GameObject> gameObjects) => gameObjects.FindAll(g => g != null).Count;
        public void Destroy() { }
    }

    public class AdLoader
    {
        // Host side: the native ad served for each ad unit.
        public static readonly Dictionary<string, UnifiedNativeAd> served = new Dictionary<string, UnifiedNativeAd>();
        readonly string adUnitId;
        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        AdLoader(string adUnitId) { this.adUnitId = adUnitId; }

        public class Builder
        {
            readonly string adUnitId;
            public Builder(string adUnitId) { this.adUnitId = adUnitId; }
            public Builder ForUnifiedNativeAd() => this;
            public AdLoader Build() => new AdLoader(adUnitId);
        }

        public void LoadAd(AdRequest request) => AdEvents.Later(() =>
        {
            if (served.TryGetValue(adUnitId, out UnifiedNativeAd ad))
                OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = ad });
            else
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        });
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        // Host side: one entry for each video handed for an ad unit; each plays once.
        public static readonly List<string> served = new List<string>();
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => AdEvents.Later(() => loaded = loaded || served.Remove(adUnitId));
        public bool IsLoaded() => loaded;

        // The video plays to its end in the next frame: the reward, then the close.
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            AdEvents.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    // Hands the SDK's answers to the game in a later frame, from an object of its own.
    class AdEvents : MonoBehaviour
    {
        static AdEvents instance;
        static readonly List<Action> pending = new List<Action>();

        internal static void Later(Action answer)
        {
            if (instance == null)
            {
                pending.Clear();
                instance = new GameObject("AdEvents").AddComponent<AdEvents>();
            }
            pending.Add(answer);
        }

        void Update()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action answer in due)
                answer();
        }
    }
}
