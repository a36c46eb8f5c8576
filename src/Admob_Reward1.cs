/*
 * Wraps Google's reward video for RewardAd_Ctrl, raising the same three events as Vungle_Reward.
 * Init attaches the handlers to the SDK's one reward video; LoadAd requests it by ad unit id.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class Admob_Reward1
{
    public bool isLoading = false;
    public bool isLoaded = false;
    public event System.Action OnRewardedAd; //广告获取奖励事件
    public event System.Action OnRewardAdStatusChange; //广告是否成功请求状态改变
    public event System.Action OnRewardPlayFailed; //广告播放失败
    private RewardBasedVideoAd rewardBasedVideo;
    private bool isRewarded = false; //本次播放是否已奖励

    private string DebugTag = "RewardAd ";

    public void Init() //初始化
    {
        Debug.Log(DebugTag + "admob init");
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    public void LoadAd(string AdId) //激励获取
    {
        if (isLoading || isLoaded)
        {
            return;
        }
        Debug.Log(DebugTag + "admob is begin loading");
        isLoading = true;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, AdId);
    }

    public void ShowAd() //激励播放
    {
        Debug.Log(DebugTag + "admob is show");
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log(DebugTag + "admob Loaded");
        isLoaded = true;
        isLoading = false;
        OnRewardAdStatusChange();
    }

    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log(DebugTag + "admob Load failed : " + args.Message);
        isLoaded = false;
        isLoading = false;
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Debug.Log(DebugTag + "admob 完成观看，奖励逻辑");
        isRewarded = true;
        OnRewardedAd();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        isLoaded = false;
        isLoading = false;
        OnRewardAdStatusChange();
        if (!isRewarded)
        {
            OnRewardPlayFailed();
            Debug.Log(DebugTag + "admob is playFailed");
        }
        isRewarded = false;
    }
}
