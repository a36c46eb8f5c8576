/* 激励视频广告控制器
 * 整理多平台调用通用API
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class RewardAd_Ctrl
{
    /// <summary>
    /// Ordered pairs of network key and ad unit id, where order sets the priority for loading and
    /// showing. Assign it, then call Init(), before LoadRewardAd, since the admob, vungle and unity
    /// wrappers exist only after Init.
    /// </summary>
    public List<KeyValuePair<string, string>> adArr;
    #region admob
    private Admob_Reward1 admob_1Ad;
    private Vungle_Reward vungle_Ad;
    private Unity_Reward unity_Ad;
    #endregion
    /// <summary>
    /// One flag per network, so a key met again through a repeat Init or a duplicate list entry
    /// does not subscribe the AdMgr handlers a second time; a second subscription would deliver
    /// each callback twice.
    /// </summary>
    private bool Fb_1Init;
    private bool Admob_1Init;
    private bool Applovin_1Init;
    private bool Vungle_1Init;
    private bool Unity_1Init;
    #region init
    //按列表中的多个id初始化
    public void Init()
    {
        // The flags skip duplicate keys, so only the first id listed for a network reaches its
        // Init.
        for (int i = 0; i < adArr.Count; i++)
        {
            Init(adArr[i].Key, adArr[i].Value);
        }
    }
    //第二个参数 为广告的id，加载各自初始回调
    public void Init(string AdType,string AdId)
    {
        switch (AdType)
        {
            case "facebook_1":
                if (!Fb_1Init)
                {
                    Debug.Log("RE_FB初始化");
                    Fb_1Init = true;
                    // Facebook and applovin use shared singletons, so only their events are wired
                    // here; admob, vungle and unity get new wrapper instances.
                    Fb_Reward1.Instance.OnRewardedAd += AdMgr.Instance.OnRewardedAd;
                    Fb_Reward1.Instance.OnRewardAdStatusChange += AdMgr.Instance.OnRewardAdStatusChange;
                    Fb_Reward1.Instance.OnRewardPlayFailed += AdMgr.Instance.OnRewardPlayFailed;
                }
                break;
            case "admob_1":
                if (!Admob_1Init)
                {
                    Debug.Log("RE_ADMOB初始化");
                    Admob_1Init = true;
                    admob_1Ad = new Admob_Reward1();
                    admob_1Ad.OnRewardedAd += AdMgr.Instance.OnRewardedAd;
                    admob_1Ad.OnRewardAdStatusChange += AdMgr.Instance.OnRewardAdStatusChange;
                    admob_1Ad.OnRewardPlayFailed += AdMgr.Instance.OnRewardPlayFailed;
                    // Init is called after the handlers are attached, so events it raises still
                    // reach AdMgr.
                    admob_1Ad.Init();
                }
                break;
            case "applovin":
                if (!Applovin_1Init)
                {
                    Debug.Log("RE_APPLOVIN初始化");
                    Applovin_1Init = true;
                    Applovin_Ads.Instance.OnRewardedAd += AdMgr.Instance.OnRewardedAd;
                    Applovin_Ads.Instance.OnRewardAdStatusChange += AdMgr.Instance.OnRewardAdStatusChange;
                    Applovin_Ads.Instance.OnRewardPlayFailed += AdMgr.Instance.OnRewardPlayFailed;
                }
                break;
            case "vungle":
                if (!Vungle_1Init)
                {
                    Debug.Log("RE_VUNGLE初始化");
                    Vungle_1Init = true;
                    vungle_Ad = new Vungle_Reward();
                    vungle_Ad.OnRewardedAd += AdMgr.Instance.OnRewardedAd;
                    vungle_Ad.OnRewardAdStatusChange += AdMgr.Instance.OnRewardAdStatusChange;
                    vungle_Ad.OnRewardPlayFailed += AdMgr.Instance.OnRewardPlayFailed;
                    // Vungle is the only network whose Init receives the ad id; the unity branch
                    // only logs it.
                    vungle_Ad.Init(AdId);
                }
                break;
            case "unity":
                if (!Unity_1Init)
                {
                    Debug.Log("RE_UNITY初始化");
                    Debug.Log(AdId);
                    Unity_1Init = true;
                    unity_Ad = new Unity_Reward();
                    unity_Ad.OnRewardedAd += AdMgr.Instance.OnRewardedAd;
                    unity_Ad.OnRewardAdStatusChange += AdMgr.Instance.OnRewardAdStatusChange;
                    unity_Ad.OnRewardPlayFailed += AdMgr.Instance.OnRewardPlayFailed;
                    unity_Ad.Init();
                }
                break;
            default:
                break;
        }
    }
    #endregion
    #region 选择加载
    //根据选择类型加载
    public void LoadAd(string AdType, string AdId)
    {
        // Only starts a request. Applovin ignores AdId, and unknown keys do nothing.
        switch (AdType)
        {
            case "facebook_1":
                Fb_Reward1.Instance.LoadAd(AdId);
                break;
            case "admob_1":
                admob_1Ad.LoadAd(AdId);
                break;
            case "applovin":
                Applovin_Ads.Instance.LoadRewardAd();
                break;
            case "vungle":
                vungle_Ad.LoadAd(AdId);
                break;
            case "unity":
                unity_Ad.LoadAd(AdId);
                break;
            default:
                break;
        }
    }
    #endregion
    #region 
    /// <summary>
    /// Reads each network's ready flag. An unknown key counts as not ready, so it is never shown.
    /// </summary>
    public bool isLoaded(string AdType)
    {
        switch (AdType)
        {
            case "facebook_1":
                return Fb_Reward1.Instance.isLoaded;
            case "admob_1":
                Debug.Log(admob_1Ad.isLoaded);
                return admob_1Ad.isLoaded;
            case "applovin":
                return Applovin_Ads.Instance.IsRewardLoaded;
            case "vungle":
                return vungle_Ad.isLoaded;
            case "unity":
                return unity_Ad.isLoaded;
            default:
                return false;
        }
    }
    #endregion
    #region 加载来源
    /// <summary>
    /// Vungle and unity receive the ad id again at show time; the others show what they already
    /// loaded.
    /// </summary>
    public void ShowAd(string AdType, string AdId)
    {
        //调用对应平台控制器Reward通用API
        switch (AdType)
        {
            case "facebook_1":
                Fb_Reward1.Instance.ShowAd();
                break;
            case "admob_1":
                admob_1Ad.ShowAd();
                break;
            case "applovin":
                Applovin_Ads.Instance.ShowRewardAd();
                break;
            case "vungle":
                vungle_Ad.ShowAd(AdId);
                break;
            case "unity":
                unity_Ad.ShowAd(AdId);
                break;
            default:
                break;
        }
    }
    #endregion
    //固定调用接口
    #region API
    public void LoadRewardAd()
    {
        // Each call starts another AdsTimeOut coroutine on AdMgr, alongside any that are already
        // running.
        AdMgr.Instance.StartCoroutine(AdsTimeOut());
    }
    public void ShowRewardAd()
    {
        // Shows only the first loaded entry in list order. The reward outcome comes back later
        // through the AdMgr handlers wired in Init, not from this method.
        for (int i = 0; i < adArr.Count; i++)
        {
            Debug.Log(adArr[i].Key+isLoaded(adArr[i].Key));
            if (isLoaded(adArr[i].Key))
            {
                Debug.Log(adArr[i].Key + isLoaded(adArr[i].Key));
                ShowAd(adArr[i].Key, adArr[i].Value);
                break;
            }
        }
    }
    /// <summary>
    /// Same stepping as the interstitial cycle. A loaded entry is checked again and an unloaded
    /// one moves on to the next, the last wrapping to index 0, so the cycle never ends.
    /// </summary>
    IEnumerator AdsTimeOut()
    {
        Debug.Log("Reward Ads 循环加载");
        for (int i = 0; i < adArr.Count; i++)
        {
            Debug.Log("Reward Ads" + adArr[i].Key);
            LoadAd(adArr[i].Key, adArr[i].Value);
            yield return new WaitForSeconds(3);
            // A load that finishes after the three-second wait counts as not ready at this check.
            if (isLoaded(adArr[i].Key))
            {
                i--;
            }
            if (i == adArr.Count - 1)
            {
                i = -1;
            }
        }
    }
    /// <summary>
    /// True if any entry is ready, checked in list order; an empty list gives false.
    /// </summary>
    public bool IsRewardVideoAdLoaded()
    {
        for (int i = 0; i < adArr.Count; i++)
        {
            if (isLoaded(adArr[i].Key))
                return true;           
        }
        return false;
    }
    #endregion
}
