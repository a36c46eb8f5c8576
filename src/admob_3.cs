/*
 * Wraps one Google Mobile Ads interstitial. LoadAd replaces admobInter with a new InterstitialAd,
 * attaches handlers and sends a request. The load, fail and close callbacks set the isLoading and
 * isLoaded flags that the controller reads, and a successful load reports its duration to
 * GA_Ctrl.interlodingtime as "Admob3".
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class admob_3
{
    private InterstitialAd admobInter;
    

    public bool isLoading = false;
    public bool isLoaded = false;
    private string DebugTag = "InterAd ";
    private long nowTime;
    private long intervalTime;
    public admob_3()
    {
    }
    public void LoadAd(string AdId)
    {
        // The retry cycle calls this repeatedly, so a pending request or an unshown ad makes it
        // return at once.
        if (isLoading || isLoaded)
            return;
        nowTime = AdMgr.GetSecondsByCurrentTime();
        Debug.Log(DebugTag + "admob_3 one is loading");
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
        // Resetting both flags on failure allows a new request on the next call.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + "admob_3 ad failed : " + adFailedToLoadEventArgs.Message);
    }
    void InterstitialOnOnAdLoadedOne(object sender, System.EventArgs eventArgs)
    {
        isLoaded = true;
        isLoading = false;
        // Elapsed value between the LoadAd reading and now: readings 40 and 47 give 7.
        intervalTime = AdMgr.GetSecondsByCurrentTime() - nowTime;
        GA_Ctrl.interlodingtime("Admob3", intervalTime);
        Debug.Log(DebugTag + "admob_3 loaded success");
    }

    void InterstitialOnOnAdCloseOne(object sender, System.EventArgs eventArgs)
    {
        // A closed ad is used up, so clearing isLoaded lets LoadAd request a replacement.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + "admob_3 closed");
    }

    public void ShowAd()
    {
        Debug.Log(DebugTag + "admob_3 show");
        admobInter.Show();
    }
}
