/*
 * Wraps the AppLovin plug-in for both controllers: one interstitial and one rewarded interstitial.
 * The plug-in answers by sending onAppLovinEventReceived to this wrapper's object, found by name,
 * so Instance creates that object the first time it is asked for. The reward side raises the same
 * three events as Vungle_Reward.
 */
using UnityEngine;

public class Applovin_Ads : MonoBehaviour
{
    private static Applovin_Ads _instance;
    public static Applovin_Ads Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject applovinGameObject = new GameObject("Applovin_Ads");
                DontDestroyOnLoad(applovinGameObject);
                _instance = applovinGameObject.AddComponent<Applovin_Ads>();
                AppLovin.SetUnityAdListener(applovinGameObject.name);
                AppLovin.InitializeSdk();
            }
            return _instance;
        }
    }
    public bool IsInterLoaded = false;
    public bool IsRewardLoaded = false;
    public event System.Action OnRewardedAd; //广告获取奖励事件
    public event System.Action OnRewardAdStatusChange; //广告是否成功请求状态改变
    public event System.Action OnRewardPlayFailed; //广告播放失败
    private bool isInterLoading = false;
    private bool isRewardLoading = false;
    private bool isRewarded = false; //本次播放是否已奖励
    private string DebugTag = "Applovin ";
    private long nowTime;

    public void LoadInterAd()
    {
        if (isInterLoading || IsInterLoaded)
            return;
        nowTime = AdMgr.GetSecondsByCurrentTime();
        Debug.Log(DebugTag + "inter is loading");
        isInterLoading = true;
        AppLovin.PreloadInterstitial();
    }

    public void ShowInterAd()
    {
        Debug.Log(DebugTag + "inter show");
        AppLovin.ShowInterstitial();
    }

    public void LoadRewardAd()
    {
        if (isRewardLoading || IsRewardLoaded)
            return;
        Debug.Log(DebugTag + "reward is loading");
        isRewardLoading = true;
        AppLovin.LoadRewardedInterstitial();
    }

    public void ShowRewardAd()
    {
        Debug.Log(DebugTag + "reward show");
        AppLovin.ShowRewardedInterstitial();
    }

    void onAppLovinEventReceived(string ev)
    {
        Debug.Log(DebugTag + ev);
        switch (ev)
        {
            case "LOADEDINTER":
                IsInterLoaded = true;
                isInterLoading = false;
                GA_Ctrl.interlodingtime("Applovin", AdMgr.GetSecondsByCurrentTime() - nowTime);
                break;
            case "HIDDENINTER":
                IsInterLoaded = false;
                isInterLoading = false;
                break;
            case "LOADEDREWARDED":
                IsRewardLoaded = true;
                isRewardLoading = false;
                OnRewardAdStatusChange();
                break;
            case "REWARDAPPROVEDINFO":
                isRewarded = true;
                OnRewardedAd();
                break;
            case "HIDDENREWARDED":
                IsRewardLoaded = false;
                isRewardLoading = false;
                OnRewardAdStatusChange();
                if (!isRewarded)
                {
                    OnRewardPlayFailed();
                }
                isRewarded = false;
                break;
        }
    }
}
