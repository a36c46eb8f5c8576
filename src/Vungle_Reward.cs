/*
 * Wraps the Vungle SDK for a single rewarded placement and reports through three events. Init
 * starts the SDK and attaches handlers, and loading is allowed only after the SDK reports
 * initialisation. LoadAd requests an ad; the playable handler then marks it loaded and raises
 * OnRewardAdStatusChange, and ShowAd plays it. The finish handler clears both flags, raises the
 * status change and then raises OnRewardedAd or OnRewardPlayFailed, depending on whether the view
 * completed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Vungle_Reward
{
    /// <summary>
    /// isLoading and isLoaded together stop LoadAd from sending another request while one is
    /// pending or an ad is ready.
    /// </summary>
    public bool isLoading = false;
    public bool isLoaded = false;
    public event System.Action OnRewardedAd; //广告获取奖励事件
    public event System.Action OnRewardAdStatusChange; //广告是否成功请求状态改变
    public event System.Action OnRewardPlayFailed; //广告播放失败
    private bool isVungleCanLoad = false; //vungle是否可以加载

    private string DebugTag = "RewardAd ";
    private string VungleAdsID = "YOUR_VUNGLE_APP_ID";


    public void Init(string VunglePlacementID) //初始化
    {
        Debug.Log(DebugTag + "vungle init");
        Vungle.init(VungleAdsID, new[] { VunglePlacementID });
        initializeEventHandlers();
    }
    /// <summary>
    /// These handlers are attached to static SDK events, so each Init call adds another set.
    /// </summary>
    void initializeEventHandlers() //vungle监听广告状态
    {
        Vungle.onAdStartedEvent += (placementID) => { Debug.Log("Ad " + placementID + " is starting!  Pause your game  animation or sound here."); };

        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            Debug.Log("Ad finished - placementID " +
                                placementID +
                                ", was call to action clicked:" + args.WasCallToActionClicked +
                                ", is completed view:" + args.IsCompletedView);

            // The flags are reset before the events fire, so a listener can call LoadAd again
            // straight away.
            isLoaded = false;
            isLoading = false;
            OnRewardAdStatusChange();

            if (args.IsCompletedView)
            {
                Debug.Log(DebugTag + "Vungle is 完成观看，奖励逻辑");
                OnRewardedAd();
            }
            else
            {
                OnRewardPlayFailed();
                Debug.Log(DebugTag + "Vungle is playFailed");
            }
        };

        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            Debug.Log("Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);
            if (adPlayable)
            {
                Debug.Log(DebugTag + "VungleAds Loaded");
                isLoaded = true;
                isLoading = false;
                OnRewardAdStatusChange();
            }
            else
            {
                // A non-playable report clears both flags without raising the status event, which
                // leaves LoadAd free to retry.
                Debug.Log(DebugTag + "VungleAds Load failed");
                isLoaded = false;
                isLoading = false;
            }
        };

        Vungle.onLogEvent += (log) => { Debug.Log("Log: " + log); };

        Vungle.onInitializeEvent += () =>
        {
            isVungleCanLoad = true;
            Debug.Log(DebugTag + "VungleAds can Load" + isVungleCanLoad);
            Debug.Log("Vungle SDK initialized");
        };
    }

    public void LoadAd(string VunglePlacementID) //激励获取
    {
        // Requests made before the SDK's initialise event are dropped, not queued.
        if (isLoading || isLoaded || !isVungleCanLoad)
        {
            return;
        }
        Debug.Log(DebugTag + "Vungle is begin loading");
        Vungle.loadAd(VunglePlacementID);
        isLoading = true;
    }

    public void ShowAd(string VunglePlacementID) //激励播放
    {
        Debug.Log(DebugTag + "Vungle is show");
        if (Vungle.isAdvertAvailable(VunglePlacementID))
        {
            Debug.Log(DebugTag + "Vungle is Showing");
            Vungle.playAd(VunglePlacementID);
            // If no ad is available, nothing plays and no event is raised.
            isLoaded = false;
        }
    }
}
