/*
 * Runs the same native ad fill and asset checks as a fixed layout, but ties requests and display
 * to whether the object's renderer is on screen. Leaving view starts a new request. Entering view
 * shows the AdMob layout if the last loaded ad passed every check (showAd), and the cross-promo
 * path otherwise. canRequestNewAd lets only one request run at a time: it is cleared when a
 * request starts and set again when a load succeeds, fails or is rejected. With requestAdAtAwake
 * set, Awake starts the first request, and Update shows the first good ad at once if the object is
 * already visible.
 */
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;

/// <summary>
/// The required SpriteRenderer is what lets Unity send OnBecameVisible and OnBecameInvisible to
/// this object.
/// </summary>
[RequireComponent(typeof(NativeAdFixer))]
[RequireComponent(typeof(SpriteRenderer))]
public class NativeAdScroll : NativeAdBase {
	UnifiedNativeAd appInstallAd;
	bool appInstallAdLoaded;
    /// <summary>
    /// Cleared once the first good ad is shown, so later ads appear only through OnBecameVisible.
    /// </summary>
    public bool requestAdAtAwake;
	/// <summary>
	/// Follows the renderer's visibility, as reported by the two visibility callbacks.
	/// </summary>
	bool objectVisible;
	/// <summary>
	/// True only while the current ad has passed every check; cleared when a new request starts, so
	/// entering view during a load shows the cross-promo path.
	/// </summary>
	bool showAd;
	bool adAnalysisOk = true;
    /// <summary>
    /// Request gate that stays false from the start of a request until its result arrives, so
    /// repeated OnBecameInvisible calls during a load are ignored.
    /// </summary>
    bool canRequestNewAd = true;

    private void Awake()
    {
        Debug.Log("Scroll Ad Awake: "+ this.name);
        if(requestAdAtAwake)
        {
            loadingHolder.SetActive(false);
            admobNativeAdHolder.SetActive(false);
            crossPromoNativeAdHolder.SetActive(true);
            RequestNativeAd();
        }
    }

    #region NATIVE AD
    void Update()
    {
        //CHECK WHEN ADMOB NATIVE AD ALREADY LOADING
        if (appInstallAdLoaded)
        {
            appInstallAdLoaded = false;

            //CHECK AD SET ADMOB

            Texture2D _icon = appInstallAd.GetIconTexture();
            if (_icon != null)
            {
                //SET ASSET
                icon.GetComponent<RawImage>().texture = appInstallAd.GetIconTexture();
              
                //REGISTER GAMEOBJECT FOR AD CLICK
                if (!appInstallAd.RegisterIconImageGameObject(icon))
                {
                    adAnalysisOk = false;
                }
            }
            else
            {
                // A missing icon is not a failure here: the icon object is hidden, and
                // RequestNativeAd shows it again for the next ad.
                icon.SetActive(false);
            }

            //SET ADCHOICE LOGO
            Texture2D _adChoiceLogo = appInstallAd.GetAdChoicesLogoTexture();
            if (_adChoiceLogo != null)
            {
                adChoice.GetComponent<RawImage>().texture = _adChoiceLogo;
                //REGISTER GAMEOBJECT FOR AD CLICK
                if (!appInstallAd.RegisterAdChoicesLogoGameObject(adChoice))
                {
                    adAnalysisOk = false;
                }
            }
            else
            {
                adAnalysisOk = false;
            }

            string _headline = appInstallAd.GetHeadlineText();
            if (_headline != null)
            {
                //SET ASSET
                titleText.GetComponent<Text>().text = _headline;

                //REGISTER GAMEOBJECT FOR AD CLICK
                if (!appInstallAd.RegisterHeadlineTextGameObject(titleText))
                {
                    adAnalysisOk = false;
                }
            }
            else
            {
                adAnalysisOk = false;
            }

            string _cta = appInstallAd.GetCallToActionText();
            if (_cta != null)
            {
                //SET ASSET
                callToActionText.GetComponent<Text>().text = _cta;

                //REGISTER GAMEOBJECT FOR AD CLICK
                if (!appInstallAd.RegisterCallToActionGameObject(callToActionText))
                {
                    adAnalysisOk = false;
                }
            }
            else
            {
                adAnalysisOk = false;
            }

            //CHECK IF PREFAB HAS SACLEABLE COVER PHOTO
            if (hasCoverPhoto)
            {
                //CHECK IF ADMOB NATIVE IMAGE !NULL
                if (appInstallAd.GetImageTextures().Count > 0)
                {
                    //SET ASSET
                    if (appInstallAd.GetImageTextures()[0] != null)
                    {
                        cover[0].GetComponent<RawImage>().texture = appInstallAd.GetImageTextures()[0];

                        //REGISTER GAMEOBJECT FOR AD CLICK
                        appInstallAd.RegisterImageGameObjects(cover);
                    }
                    else
                    {
                        adAnalysisOk = false;
                    }
                }
                else
                {
                    adAnalysisOk = false;
                }
            }

            // Both outcomes reopen the request gate. A good ad is normally held hidden until the
            // next OnBecameVisible; the exception is the first ad of a requestAdAtAwake object
            // that is already visible.
            if (adAnalysisOk == false)
            {
                canRequestNewAd = true;

                ShowCrosspromoNativeAd();
            }
            else
            {
                showAd = true;
                canRequestNewAd = true;

                if (requestAdAtAwake)
                {
                    if (objectVisible)
                    {
                        requestAdAtAwake = false;
                        ShowAdmobNative();
                    }
                }
            }
        }
    }

    #region CALLBACK FOR ADMOB AD
    void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
    {
        appInstallAd = args.nativeAd;
        appInstallAdLoaded = true;
    }

    void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        canRequestNewAd = true;
        // The fallback runs through Invoke, by method name, after 0.1 seconds, so the string must
        // keep matching ShowCrosspromoNativeAd.
        Invoke("ShowCrosspromoNativeAd", 0.1f);
    }
    #endregion

    //REQUEST ADMOB NATIVE AD
    public void RequestNativeAd()
    {
        print("Request Native Ad");
        // While a request is running, the whole call does nothing, including the layout reset.
        if (canRequestNewAd)
        {
            canRequestNewAd = false;
            showAd = false;

            ShowAdLoading();
            // Undoes the hiding of the icon after an earlier ad that had no icon.
            icon.SetActive(true);

            //RESET ADMOB NATIVE AD SETUP
            if (appInstallAd != null)
            {
                appInstallAd.Destroy();
            }
            adAnalysisOk = true;

            //CLEAR ALL ADMOB ASSETS
            icon.GetComponent<RawImage>().texture = null;
            titleText.GetComponent<Text>().text = null;
            callToActionText.GetComponent<Text>().text = null;
            adChoice.GetComponent<RawImage>().texture = null;
            if (hasCoverPhoto)
            {
                cover[0].GetComponent<RawImage>().texture = null;
            }

            //REQUEST ADMOB NATIVE AD
            AdLoader adLoader = new AdLoader.Builder(placementID)
                .ForUnifiedNativeAd()
                .Build();
            adLoader.OnUnifiedNativeAdLoaded += this.HandleUnifiedNativeAdLoaded;
            adLoader.OnAdFailedToLoad += this.HandleNativeAdFailedToLoad;
            adLoader.LoadAd(new AdRequest.Builder().Build());
        }
    }
    #endregion

    #region VARIABLE FUNCTION
    /// <summary>
    /// Without hasDualAd this falls back to the loading holder.
    /// </summary>
    public void ShowCrosspromoNativeAd()
    {
        if (hasDualAd)
        {
            admobNativeAdHolder.SetActive(false);
            loadingHolder.SetActive(false);
            crossPromoNativeAdHolder.SetActive(true);
        }
        else
        {
            ShowAdLoading();
        }

        Debug.Log("Showo Cross Promo Native");
    }

    void ShowAdmobNative()
    {
        loadingHolder.SetActive(false);
        crossPromoNativeAdHolder.SetActive(false);
        admobNativeAdHolder.SetActive(true);

        Debug.Log("Show Ad Mob Native");
    }

    void ShowAdLoading()
    {
        admobNativeAdHolder.SetActive(false);
        crossPromoNativeAdHolder.SetActive(false);
        loadingHolder.SetActive(true);
    }

    /// <summary>
    /// Example: the object scrolls out, so RequestNativeAd shows loading and closes the gate. The
    /// ad then loads with every asset, so showAd and canRequestNewAd become true while the holders
    /// stay as they were. When the object scrolls back in, this method shows the AdMob layout.
    /// </summary>
    void OnBecameVisible()
    {
        objectVisible = true;
        if (showAd)
        {
            ShowAdmobNative();
        }
        else
        {
            ShowCrosspromoNativeAd();
        }
    }

    /// <summary>
    /// Leaving view is what refreshes the ad, so the object can show a newer one each time it
    /// scrolls back in.
    /// </summary>
    void OnBecameInvisible()
    {
        objectVisible = false;
        RequestNativeAd();
    }
    #endregion
}
