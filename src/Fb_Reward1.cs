/*
 * Wraps the Audience Network rewarded video for RewardAd_Ctrl, raising the same three events as
 * Vungle_Reward: a status change when an ad loads or closes, and on closing either the reward, when
 * the video was completed, or a play failure.
 */
using UnityEngine;
using AudienceNetwork;

public class Fb_Reward1
{
    private static Fb_Reward1 _instance;
    public static Fb_Reward1 Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Fb_Reward1();
            }
            return _instance;
        }
    }
    public bool isLoading = false;
    public bool isLoaded = false;
    public event System.Action OnRewardedAd; //广告获取奖励事件
    public event System.Action OnRewardAdStatusChange; //广告是否成功请求状态改变
    public event System.Action OnRewardPlayFailed; //广告播放失败
    private RewardedVideoAd rewardedVideoAd;
    private bool isRewarded = false; //本次播放是否已奖励

    private string DebugTag = "RewardAd ";

    public void LoadAd(string AdId) //激励获取
    {
        if (isLoading || isLoaded)
        {
            return;
        }
        Debug.Log(DebugTag + "facebook is begin loading");
        isLoading = true;
        rewardedVideoAd = new RewardedVideoAd(AdId);
        rewardedVideoAd.RewardedVideoAdDidLoad = () =>
        {
            Debug.Log(DebugTag + "facebook Loaded");
            isLoaded = true;
            isLoading = false;
            OnRewardAdStatusChange();
        };
        rewardedVideoAd.RewardedVideoAdDidFailWithError = (error) =>
        {
            Debug.Log(DebugTag + "facebook Load failed : " + error);
            isLoaded = false;
            isLoading = false;
        };
        rewardedVideoAd.RewardedVideoAdComplete = () =>
        {
            Debug.Log(DebugTag + "facebook 完成观看，奖励逻辑");
            isRewarded = true;
            OnRewardedAd();
        };
        rewardedVideoAd.RewardedVideoAdDidClose = () =>
        {
            isLoaded = false;
            isLoading = false;
            OnRewardAdStatusChange();
            if (!isRewarded)
            {
                OnRewardPlayFailed();
                Debug.Log(DebugTag + "facebook is playFailed");
            }
            isRewarded = false;
        };
        rewardedVideoAd.LoadAd();
    }

    public void ShowAd() //激励播放
    {
        Debug.Log(DebugTag + "facebook is show");
        if (isLoaded)
        {
            rewardedVideoAd.Show();
        }
    }
}
