/*
 * Wraps one Google Mobile Ads interstitial. LoadAd builds a fresh InterstitialAd and request, and
 * the load, fail and close callbacks update isLoading and isLoaded, which the interstitial
 * controller polls. A successful load reports its load time to GA_Ctrl.interlodingtime under
 * "Admob1".
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class admob_1
{
    private InterstitialAd admobInter;

    public bool isLoading = false;
    public bool isLoaded = false;
    private string DebugTag = "InterAd ";
    private long nowTime;
    private long intervalTime;
    public admob_1()
    {
    }
    public void LoadAd(string AdId)
    {
        // While a request is pending or an ad is waiting, repeat calls from the retry cycle do
        // nothing.
        if (isLoading || isLoaded)
            return;
        nowTime = AdMgr.GetSecondsByCurrentTime();
        Debug.Log(DebugTag + "admob_1 one is loading");
        isLoading = true;
        if (admobInter != null)
            admobInter.Destroy();
        admobInter = new InterstitialAd(AdId);
        admobInter.OnAdLoaded += InterstitialOnOnAdLoadedOne;
        admobInter.OnAdClosed += InterstitialOnOnAdCloseOne;
        admobInter.OnAdFailedToLoad += InterstitialOnOnAdFailedToLoadOne;
        AdRequest adRequest = new AdRequest.Builder()        
            .Build();
        admobInter.LoadAd(adRequest);
    }
    void InterstitialOnOnAdFailedToLoadOne(object sender, AdFailedToLoadEventArgs adFailedToLoadEventArgs)
    {
        // Clearing both flags lets the next LoadAd retry.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + "admob_1 ad failed : " + adFailedToLoadEventArgs.Message);
    }
    void InterstitialOnOnAdLoadedOne(object sender, System.EventArgs eventArgs)
    {
        isLoaded = true;
        isLoading = false;
        Debug.Log(DebugTag + "admob_1  success");
        // Time since LoadAd, as the difference of two AdMgr.GetSecondsByCurrentTime readings: 100
        // then 104 gives 4.
        intervalTime = AdMgr.GetSecondsByCurrentTime() - nowTime;
        GA_Ctrl.interlodingtime("Admob1", intervalTime);
    }

    void InterstitialOnOnAdCloseOne(object sender, System.EventArgs eventArgs)
    {
        // Closing spends the ad, so the next LoadAd makes a new request.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + "admob_1 closed");
    }

    public void ShowAd()
    {
        Debug.Log(DebugTag + "admob_1 show");
        admobInter.Show();
    }
}
