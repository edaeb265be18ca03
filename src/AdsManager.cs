/*
 * Keeps one rewarded video requested and, once it pays out, unlocks a nail shape. Awake takes the
 * shared RewardBasedVideoAd and subscribes both handlers, which OnDestroy removes; Start requests
 * a video when none is loaded. ShowVideoReward plays only a loaded video and sets
 * unlockingInProgress, which the close handler clears. The reward handler finds the active object
 * named HandSceneManager, clears the lock entry at GlobalVariables.itemToUnlock, saves the locks
 * and applies them again.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Plays rewarded videos; the reward unlocks the item that LockButton stored in GlobalVariables.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public static bool videoReady;
    public static bool unlockingInProgress;
    public string rewardedVideoID;
    private RewardBasedVideoAd rewardBasedVideo;

    private void Awake(){
        Instance = this;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    private void Start(){
        IsVideoRewardAvailable();
    }

    private void OnDestroy(){
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    public void IsVideoRewardAvailable(){
        videoReady = rewardBasedVideo.IsLoaded();
        if (!videoReady)
            rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoID);
    }

    public void ShowVideoReward(){
        if (rewardBasedVideo.IsLoaded()) {
            unlockingInProgress = true;
            rewardBasedVideo.Show();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args){
        // Only the nail shape pop-up has locks.
        HandSceneManager handSceneManager = GameObject.Find("HandSceneManager").GetComponent<HandSceneManager>();
        // popUpName must equal the name found three parents above the content holder; in the
        // example scene, that is PopUpNailShapes.
        if (GlobalVariables.popUpName == handSceneManager.nailShapesContentHolder.parent.parent.parent.name) {
            handSceneManager.nailShapeSprites.lockedItems[GlobalVariables.itemToUnlock] = 0;
            handSceneManager.SaveLockedNailShapes();
            handSceneManager.LockNailShapes();
        }
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args){
        unlockingInProgress = false;
    }
}
