// Stand-in for the AppLovin SDK's Unity plug-in (AppLovin): one interstitial and one rewarded
// interstitial, with the members the game calls. As the plug-in does, it answers on a later frame
// by sending onAppLovinEventReceived with an event name to the listener object named in
// SetUnityAdListener. Loads take no id, so they succeed; a shown interstitial is hidden; a shown
// rewarded one approves its reward and is hidden.
using UnityEngine;

public static class AppLovin
{
    static string listenerName;
    static bool interLoaded;
    static bool rewardLoaded;

    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listenerName = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        SdkCallbacks.Later(() =>
        {
            interLoaded = true;
            Send("LOADEDINTER");
        });
    }

    public static void ShowInterstitial()
    {
        if (!interLoaded) return;
        interLoaded = false;
        SdkCallbacks.Later(() => Send("HIDDENINTER"));
    }

    public static void LoadRewardedInterstitial()
    {
        SdkCallbacks.Later(() =>
        {
            rewardLoaded = true;
            Send("LOADEDREWARDED");
        });
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardLoaded) return;
        rewardLoaded = false;
        SdkCallbacks.Later(() =>
        {
            Send("REWARDAPPROVEDINFO");
            Send("HIDDENREWARDED");
        });
    }

    static void Send(string eventName)
    {
        GameObject listener = GameObject.Find(listenerName);
        if (listener != null) listener.SendMessage("onAppLovinEventReceived", eventName);
    }
}
