/* 插屏广告控制器
 * 每个平台单独一套 load show
 * 外面用通用唯一 load show接口
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
public class InterAd_Ctrl
{
    /// <summary>
    /// Ordered pairs of network key and ad unit id, where list order is the priority for both
    /// loading and showing. Keys must match the case labels exactly; otherwise LoadAd and ShowAd
    /// ignore them and isLoaded reports false.
    /// </summary>
    public List<KeyValuePair<string, string>> adArr;
    #region admob
    private admob_1 admob_1Ad;
    private admob_2 admob_2Ad;
    private admob_3 admob_3Ad;
    #endregion
    /// <summary>
    /// Set by Init so the three admob wrappers are created only once. Init must run before any
    /// admob key reaches LoadAd, isLoaded or ShowAd, because those methods use the wrapper fields.
    /// </summary>
    private bool InterAd_1init;
    public void Init()
    {
        if (!InterAd_1init)
        {
            Debug.Log("inter初始化");
            InterAd_1init = true;
            admob_1Ad = new admob_1();
            admob_2Ad = new admob_2();
            admob_3Ad = new admob_3();
        }
    }
    /// <summary>
    /// Only starts a request. Facebook entries go to their singletons, and applovin ignores AdId.
    /// </summary>
    public void LoadAd(string AdType,string AdId)
    {
        //根据输入类型选择插屏对应加载
        switch (AdType)
        {
            case "facebook_1":
                facebook_1.Instance.LoadAd(AdId);
                break;
            case "facebook_2":
                facebook_2.Instance.LoadAd(AdId);
                break;
            case "facebook_3":
                facebook_3.Instance.LoadAd(AdId);
                break;
            case "admob_1":
                admob_1Ad.LoadAd(AdId);
                break;
            case "admob_2":
                admob_2Ad.LoadAd(AdId);
                break;
            case "admob_3":
                admob_3Ad.LoadAd(AdId);
                break;
            case "applovin":
                Applovin_Ads.Instance.LoadInterAd();
                break;
            default:
                break;
        }
    }
    public bool isLoaded(string AdType)
    {
        //检查对应类型广告加载情况
        switch (AdType)
        {
            case "facebook_1":
                if(facebook_1.Instance.isLoaded)
                    return true;
                return false;
            case "facebook_2":
                if (facebook_2.Instance.isLoaded)
                    return true;
                return false;
            case "facebook_3":
                if (facebook_3.Instance.isLoaded)
                    return true;
                return false;
            case "admob_1":
                if (admob_1Ad.isLoaded)
                    return true;
                return false;
            case "admob_2":
                if (admob_2Ad.isLoaded)
                    return true;
                return false;
            case "admob_3":
                if (admob_3Ad.isLoaded)
                    return true;
                return false;
            case "applovin":
                if (Applovin_Ads.Instance.IsInterLoaded)
                    return true;
                return false;
            default:
                return false;
        }
    }
    /// <summary>
    /// Does not check readiness itself; ShowInterAd calls isLoaded first.
    /// </summary>
    public void ShowAd(string AdType)
    {
        //显示对应插屏
        switch (AdType)
        {
            case "facebook_1":
                facebook_1.Instance.ShowAd();
                break;
            case "facebook_2":
                facebook_2.Instance.ShowAd();
                break;
            case "facebook_3":
                facebook_3.Instance.ShowAd();
                break;
            case "admob_1":
                admob_1Ad.ShowAd();
                break;
            case "admob_2":
                admob_2Ad.ShowAd();
                break;
            case "admob_3":
                admob_3Ad.ShowAd();
                break;
            case "applovin":
                Applovin_Ads.Instance.ShowInterAd();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each call starts another AdsTimeOut coroutine on AdMgr, running beside any earlier one.
    /// </summary>
    public void LoadInterAd()
    {
        AdMgr.Instance.StartCoroutine(AdsTimeOut());
    }
    //显示第一个已加载的插屏
    public void ShowInterAd()
    {
        // The first loaded entry in list order wins; if none is loaded, nothing is shown.
        for (int i = 0; i < adArr.Count; i++)
        {
            if (isLoaded(adArr[i].Key))
            {
                ShowAd(adArr[i].Key);
                break;
            }
        }
    }
    /// <summary>
    /// Loads one entry, waits three seconds, then checks it, so a load slower than that counts as
    /// not loaded at the check.
    /// </summary>
    IEnumerator AdsTimeOut()
    {
        Debug.Log("Inter Ads 循环加载");
        for (int i = 0; i < adArr.Count; i++)
        {
            Debug.Log("InterAds" + adArr[i].Key);
            LoadAd(adArr[i].Key, adArr[i].Value);
            yield return new WaitForSeconds(3);
            // With the for-step, a loaded entry is checked again and an unloaded one moves on to
            // the next, the last wrapping to index 0, so the cycle never ends.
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
}
