/*
 * Wraps one Google Mobile Ads interstitial. Each LoadAd creates a new InterstitialAd with its own
 * handlers and request. The callbacks keep isLoading and isLoaded current for the polling
 * controller, and a successful load sends its duration to GA_Ctrl.interlodingtime labelled
 * "Admob2".
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class admob_2
{
    private InterstitialAd admobInter;


    public bool isLoading = false;
    public bool isLoaded = false;
    private long nowTime;
    private long intervalTime;
    private string DebugTag = "InterAd ";
    public admob_2()
    {
    }
    public void LoadAd(string AdId)
    {
        // Repeat calls from the retry cycle return here while a request is pending or a loaded ad
        // is unshown.
        if (isLoading || isLoaded)
            return;
        nowTime = AdMgr.GetSecondsByCurrentTime();
        Debug.Log(DebugTag + "admob_2 one is loading");
        isLoading = true;
        if (admobInter != null)
            admobInter.Destroy();
        admobInter = new InterstitialAd(AdId);
        admobInter.OnAdLoaded += InterstitialOnOnAdLoadedOne;
        admobInter.OnAdClosed += InterstitialOnOnAdCloseOne;
        admobInter.OnAdFailedToLoad += InterstitialOnOnAdFailedToLoadOne;
        Debug.Log(DebugTag + "admob_2 one Load");
        AdRequest adRequest = new AdRequest.Builder()        
            .Build();
        admobInter.LoadAd(adRequest);
    }
    void InterstitialOnOnAdFailedToLoadOne(object sender, AdFailedToLoadEventArgs adFailedToLoadEventArgs)
    {
        // Failure resets both flags, so the following cycle step requests again.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + "admob_2 ad failed : " + adFailedToLoadEventArgs.Message);
    }
    void InterstitialOnOnAdLoadedOne(object sender, System.EventArgs eventArgs)
    {
        isLoaded = true;
        isLoading = false;
        // Difference of two AdMgr.GetSecondsByCurrentTime readings from LoadAd to now, for example
        // 250 and 253 give 3.
        intervalTime = AdMgr.GetSecondsByCurrentTime() - nowTime;
        GA_Ctrl.interlodingtime("Admob2", intervalTime);
        Debug.Log(DebugTag + "admob_2 loaded success");
    }

    void InterstitialOnOnAdCloseOne(object sender, System.EventArgs eventArgs)
    {
        // After closing, the ad cannot be reused, so clearing isLoaded lets LoadAd build a new
        // one.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + "admob_2 closed");
    }

    public void ShowAd()
    {
        Debug.Log(DebugTag + "admob_2 show");
        admobInter.Show();
    }
}
