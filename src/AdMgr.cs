/*
 * Routes interstitial and rewarded-video requests from the game to two ad controllers and relays
 * their results back. The first instance becomes the static Instance and survives scene loads.
 * Start creates the controllers, and ServerConfig later calls GetArr to hand them ad lists,
 * initialise them and start loading. ShowInterAd uses stored install data, server settings and a
 * call counter to decide whether an interstitial plays. OnRewardedAd and OnRewardPlayFailed answer
 * the callback passed to ShowRewardVideoAd.
 */
using UnityEngine;
using System;

public class AdMgr : MonoBehaviour
{
    [HideInInspector]
    public static AdMgr Instance;
    private InterAd_Ctrl interAd;
    private RewardAd_Ctrl rewardVideoAd;
    private Native_Ctrl nativeAd;
    public event Action _OnRewardAdStatusChange;
    private event Action<bool> AdPlayResult = null;
    [HideInInspector]
    public GameObject NativeAdPage;
    //退出游戏用累计死亡局数
    private int diedCount = 0;

    //播放插屏的间隔时间，单位秒
    private long lastShowInterTime = 0;

    void Start()
    {
        // A later AdMgr returns here without creating controllers, so the first instance stays the
        // one in use.
        if (Instance != null)
        {
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        interAd = new InterAd_Ctrl();
        rewardVideoAd = new RewardAd_Ctrl();
    }
    //服务端ksy信息读出来
    public void GetArr()
    {
        // ServerConfig calls this when its config request finishes, even after a parse error, so
        // Start must have run first. The lists are set before Init and before the first loads.
        // Each list falls back to built-in defaults when the server sent none.
        interAd.adArr = ServerConfig.GetInterAdConfig();
        rewardVideoAd.adArr = ServerConfig.GetRewardvideoAdConfig();
        Debug.Log("是服务器信息初始化");
        interAd.Init();
        rewardVideoAd.Init();
        LoadInterdAd();
        LoadRewardAd();
    }
    public bool IsRewardVideoAdLoaded
    {
        get
        {
            if (rewardVideoAd != null)
            {
                return rewardVideoAd.IsRewardVideoAdLoaded();
            }
            return false;
        }
    }
    private int SeverTime = 0;
    //插屏播放
    public void ShowInterAd()
    {
        // New-user day gate: OneDay holds the day count stored on first launch. With OneDay 738000
        // and NewUserNoAdDay 3, today's count 738002 gives 737999, so nothing plays; from 738003
        // on the check passes.
        if ((DateTime.Now - DateTime.MinValue).Days - ServerConfig.NewUserNoAdDay >= long.Parse(PlayerPrefs.GetString("OneDay")))
        {
            if (GetSecondsByCurrentTime() - long.Parse(PlayerPrefs.GetString("HW_InstallTime")) >= ServerConfig.NewUserNoAdTime)
            {
                // Counts only calls that passed both gates, and goes back to 0 only when an ad is
                // shown.
                diedCount++;
                Debug.Log("安装时间" + (long.Parse(PlayerPrefs.GetString("HW_InstallTime")) - GetSecondsByCurrentTime()) + "配置时间" + ServerConfig.NewUserNoAdTime);
                Debug.Log("配置时间：" + ServerConfig.InterAdsInteral + "游戏时长：" + (GetSecondsByCurrentTime() - lastShowInterTime) + "当前局数" + diedCount + "配置局数" + ServerConfig.Interadscount);
                // A zero count takes the time-only branch, which also keeps the modulo below from
                // dividing by zero.
                if (ServerConfig.Interadscount != 0)
                {
                    //有有间隔局数的
                    Debug.Log("配置有间隔局数");
                    // With Interadscount 3 and InterAdsInteral 30, calls two seconds apart after a
                    // recent show skip twice and show on the third; a gap of 30 seconds or more
                    // shows at once.
                    if (diedCount % ServerConfig.Interadscount == 0 || (GetSecondsByCurrentTime() - lastShowInterTime) >= ServerConfig.InterAdsInteral)
                    {
                        // lastShowInterTime starts at 0, so the first call that gets here meets
                        // the time condition and shows.
                        lastShowInterTime = GetSecondsByCurrentTime();
                        interAd.ShowInterAd();
                        diedCount = 0;
                        Debug.Log("播放插屏，数据清空");
                    }
                    else
                    {
                        Debug.Log("配置时间：" + ServerConfig.InterAdsInteral + "游戏时长：" + (GetSecondsByCurrentTime() - lastShowInterTime) + "当前局数" + diedCount + "配置局数" + ServerConfig.Interadscount);
                    }

                }
                else //如果应配置有条件间隔局数，那么以配置间隔局数为准，否则以时间间隔为准
                {
                    //没有间隔局数的
                    Debug.Log("没配置间隔局数，直接走间隔时间判断");
                    if ((GetSecondsByCurrentTime() - lastShowInterTime) >= ServerConfig.InterAdsInteral)
                    {
                        lastShowInterTime = GetSecondsByCurrentTime();
                        interAd.ShowInterAd();
                        diedCount = 0;
                        Debug.Log("播放插屏，数据清空");
                    }
                    else
                    {
                        Debug.Log("配置时间：" + ServerConfig.InterAdsInteral + "游戏时长：" + (GetSecondsByCurrentTime() - lastShowInterTime) + "当前局数" + diedCount + "配置局数" + ServerConfig.Interadscount);
                    }
                }
            }
        }
    }
    //播放视频广告
    public void ShowRewardVideoAd(Action<bool> playResult)
    {
        // Callbacks pile up if this is called again before a result arrives, and all of them
        // receive the same next result.
        AdPlayResult += playResult;
        rewardVideoAd.ShowRewardAd();
    }
    //视频请求
    public void LoadRewardAd()
    {
        rewardVideoAd.LoadRewardAd();
    }
    //插屏请求
    public void LoadInterdAd()
    {
        interAd.LoadInterAd();
    }
    /// <summary>
    /// 视频广告完成播放回调
    /// </summary>
    public void OnRewardedAd()
    {
        //播放完成，可以根据需求奖励用户。
        Debug.Log("Reward play success for reward ");
        //真正的回调
        if (AdPlayResult != null)
        {
            // Clearing the event after the call makes each callback fire once; the next
            // ShowRewardVideoAd must pass its own.
            AdPlayResult(true);
            AdPlayResult = null;
        }
    }
    /// <summary>
    /// 当广告请求加载成功或失败回调
    /// </summary>
    public void OnRewardAdStatusChange()
    {
        if (_OnRewardAdStatusChange != null)
        {
            _OnRewardAdStatusChange();
        }
    }

    /// <summary>
    /// 注册回调监听
    /// </summary>
    /// <param name="CallBack"></param>
    public void RegisterAdChangeCall(Action CallBack)
    {
        if (CallBack != null)
        {
            _OnRewardAdStatusChange += CallBack;
        }
    }
    /// <summary>
    /// 注销回调监听
    /// </summary>
    public void RemoveAdChangeCall()
    {
        // Drops every listener at once, not only the one a caller registered.
        _OnRewardAdStatusChange = null;
    }
    /// <summary>
    /// 视频广告播放失败回调
    /// </summary>
    public void OnRewardPlayFailed()
    {
        //播放失败的处理,请提示用户或者重新尝试播放。
        if (AdPlayResult != null)
        {
            AdPlayResult(false);
            AdPlayResult = null;
        }
    }



    /// <summary>
    /// 获取当前秒数
    /// </summary>
    /// <returns></returns>
    public static long GetSecondsByCurrentTime()
    {
        DateTime d1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Whole seconds since the Unix epoch in UTC, the same scale as the stored HW_InstallTime.
        return (int)(DateTime.UtcNow - d1).TotalSeconds;
    }



}
