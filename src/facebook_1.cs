/*
 * Wraps one Audience Network interstitial, as admob_1 wraps one of Google's. LoadAd builds a fresh
 * InterstitialAd and sets its callbacks, which keep isLoading and isLoaded current for the polling
 * interstitial controller; a successful load reports its load time to GA_Ctrl.interlodingtime.
 * facebook_2 and facebook_3 are further instances of the same wrapper with their own names.
 */
using UnityEngine;
using AudienceNetwork;
public class facebook_1
{
    private static facebook_1 _instance;
    public static facebook_1 Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new facebook_1("facebook_1", "Fb1");
            }
            return _instance;
        }
    }
    private InterstitialAd fbInter;

    public bool isLoading = false;
    public bool isLoaded = false;
    private string DebugTag = "InterAd ";
    private string adName;
    private string gaName;
    private long nowTime;
    private long intervalTime;
    protected facebook_1(string adName, string gaName)
    {
        this.adName = adName;
        this.gaName = gaName;
    }
    public void LoadAd(string AdId)
    {
        // While a request is pending or an ad is waiting, repeat calls from the retry cycle do
        // nothing.
        if (isLoading || isLoaded)
            return;
        nowTime = AdMgr.GetSecondsByCurrentTime();
        Debug.Log(DebugTag + adName + " one is loading");
        isLoading = true;
        fbInter = new InterstitialAd(AdId);
        fbInter.InterstitialAdDidLoad = InterstitialAdDidLoad;
        fbInter.InterstitialAdDidFailWithError = InterstitialAdDidFailWithError;
        fbInter.InterstitialAdDidClose = InterstitialAdDidClose;
        fbInter.LoadAd();
    }
    void InterstitialAdDidFailWithError(string error)
    {
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + adName + " ad failed : " + error);
    }
    void InterstitialAdDidLoad()
    {
        isLoaded = true;
        isLoading = false;
        Debug.Log(DebugTag + adName + "  success");
        intervalTime = AdMgr.GetSecondsByCurrentTime() - nowTime;
        GA_Ctrl.interlodingtime(gaName, intervalTime);
    }
    void InterstitialAdDidClose()
    {
        // Closing spends the ad, so the next LoadAd makes a new request.
        isLoaded = false;
        isLoading = false;
        Debug.Log(DebugTag + adName + " closed");
    }

    public void ShowAd()
    {
        Debug.Log(DebugTag + adName + " show");
        fbInter.Show();
    }
}
