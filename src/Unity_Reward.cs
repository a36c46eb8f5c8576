/*
 * Wraps a Unity Ads reward placement for RewardAd_Ctrl, raising the same three events as
 * Vungle_Reward. Init registers this wrapper as the SDK's listener and starts the SDK; the SDK then
 * reports a ready placement, an error, or a finished show.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Unity_Reward : IUnityAdsListener
{
    public bool isLoading = false;
    public bool isLoaded = false;
    public event System.Action OnRewardedAd; //广告获取奖励事件
    public event System.Action OnRewardAdStatusChange; //广告是否成功请求状态改变
    public event System.Action OnRewardPlayFailed; //广告播放失败

    private string DebugTag = "RewardAd ";
    private string UnityAdsID = "YOUR_UNITY_ADS_GAME_ID";

    public void Init() //初始化
    {
        Debug.Log(DebugTag + "unity init");
        Advertisement.AddListener(this);
        Advertisement.Initialize(UnityAdsID);
    }

    public void LoadAd(string UnityPlacementID) //激励获取
    {
        if (isLoading || isLoaded)
        {
            return;
        }
        Debug.Log(DebugTag + "unity is begin loading");
        isLoading = true;
        Advertisement.Load(UnityPlacementID);
    }

    public void ShowAd(string UnityPlacementID) //激励播放
    {
        Debug.Log(DebugTag + "unity is show");
        if (Advertisement.IsReady(UnityPlacementID))
        {
            Advertisement.Show(UnityPlacementID);
            isLoaded = false;
        }
    }

    public void OnUnityAdsReady(string placementId)
    {
        Debug.Log(DebugTag + "unity Loaded " + placementId);
        isLoaded = true;
        isLoading = false;
        OnRewardAdStatusChange();
    }

    public void OnUnityAdsDidError(string message)
    {
        Debug.Log(DebugTag + "unity Load failed : " + message);
        isLoaded = false;
        isLoading = false;
    }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        isLoaded = false;
        isLoading = false;
        OnRewardAdStatusChange();
        if (showResult == ShowResult.Finished)
        {
            Debug.Log(DebugTag + "unity 完成观看，奖励逻辑");
            OnRewardedAd();
        }
        else
        {
            OnRewardPlayFailed();
            Debug.Log(DebugTag + "unity is playFailed");
        }
    }
}
