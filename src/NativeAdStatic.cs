/*
 * Fills a fixed native ad layout from a Google Mobile Ads unified native ad and keeps one of three
 * holders on screen: loading, the AdMob layout or the cross-promo fallback. RequestNativeAd resets
 * the layout and starts a new AdLoader, and Awake calls it when requestAdAtAwake is set. The
 * loaded callback only stores the ad and raises a flag for Update. Update copies each asset into
 * its UI object, registers it for clicks, and shows the AdMob layout only if every required asset
 * passed; otherwise, and on a load failure, it uses the cross-promo path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

[RequireComponent(typeof(NativeAdFixer))]
public class NativeAdStatic : NativeAdBase {
	UnifiedNativeAd appInstallAd;
	/// <summary>
	/// Raised by the load callback and lowered by Update before use, so each ad is applied once.
	/// </summary>
	bool appInstallAdLoaded;
    public bool requestAdAtAwake;
    /// <summary>
    /// Reset only by RequestNativeAd; any failed check in Update lowers it for the rest of that ad.
    /// </summary>
    bool adAnalysisOk = true;
    
#region NATIVE AD
    private void Awake()
    {
        if (requestAdAtAwake)
        {
            // Sets the holders and then requests at once; RequestNativeAd shows the loading holder
            // until a result arrives.
            loadingHolder.SetActive(false);
            admobNativeAdHolder.SetActive(false);
            crossPromoNativeAdHolder.SetActive(true);
            RequestNativeAd();
        }
    }

    void Update()
    {
        //CHECK WHEN ADMOB NATIVE AD ALREADY LOADING
        if (appInstallAdLoaded)
        {
            appInstallAdLoaded = false;

            //CHECK AD SET ADMOB
            List<Texture2D> _imageTextures = appInstallAd.GetImageTextures();
            string _headline = appInstallAd.GetHeadlineText();
            Texture2D _icon = appInstallAd.GetIconTexture();
            string _cta = appInstallAd.GetCallToActionText();
            Texture2D _adChoices = appInstallAd.GetAdChoicesLogoTexture();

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
                // An ad without an icon is still accepted: the icon object is hidden, and
                // RequestNativeAd re-enables it for the next ad.
                icon.SetActive(false);
            }

            if (_adChoices != null)
            {
                adChoice.GetComponent<RawImage>().texture = _adChoices;
                if (!appInstallAd.RegisterAdChoicesLogoGameObject(adChoice))
                {
                    adAnalysisOk = false;
                }
            }
            else
            {
                // The AdChoices logo, headline and call to action are required, and any missing
                // one rejects the ad.
                adAnalysisOk = false;
            }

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
                if(_imageTextures.Count > 0)
                {
                    //SET ASSET
                    if(_imageTextures[0] != null)
                    {
                        cover[0].GetComponent<RawImage>().texture = _imageTextures[0];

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

            // Example: the icon is null, the other assets are present and registered, and there is
            // no cover photo, so the icon is hidden, adAnalysisOk stays true and the AdMob layout
            // is shown.
            if(adAnalysisOk == false)
            {
                ShowCrosspromoNativeAd();
            }
            else
            {
                ShowAdmobNative();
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
        // A failed load goes straight to the fallback; with hasDualAd false, that leaves the
        // loading holder up.
        ShowCrosspromoNativeAd();
    }
#endregion

    //REQUEST ADMOB NATIVE AD
    public void RequestNativeAd()
    {
        ShowAdLoading();
        icon.SetActive(true);

        //RESET ADMOB NATIVE AD SETUP
        if(appInstallAd!=null)
        {
            // The earlier ad is destroyed before its reference is replaced by the next load.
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
    #endregion


    #region VARIABLE FUNCTION
    public void ShowCrosspromoNativeAd()
    {
        // Without hasDualAd there is no fallback content, so the loading holder is shown instead.
        if(hasDualAd)
        {
            admobNativeAdHolder.SetActive(false);
            loadingHolder.SetActive(false);
            crossPromoNativeAdHolder.SetActive(true);
        }
        else
        {
            ShowAdLoading();
        }
    }

    void ShowAdmobNative()
    {
        loadingHolder.SetActive(false);
        crossPromoNativeAdHolder.SetActive(false);
        admobNativeAdHolder.SetActive(true);
    }

    void ShowAdLoading()
    {
        admobNativeAdHolder.SetActive(false);
        crossPromoNativeAdHolder.SetActive(false);
        loadingHolder.SetActive(true);
    }
    #endregion

}
