/*
 * iOS settings; ServerConfig uses this SERVER_URL only in iOS player builds and appends the
 * country parameter as it does on Android.
 */
using UnityEngine;

public class Config_IOS
{
    public static string AD_DEFAULT_INTER_FB_ID = "YOUR_IOS_FB_INTER_PLACEMENT_ID";
    public static string AD_DEFAULT_INTER_ADMOB_ID = "YOUR_IOS_ADMOB_INTER_UNIT_ID";
    public static string AD_DEFAULT_REWARDVIDEO_FB_ID = "YOUR_IOS_FB_REWARDVIDEO_PLACEMENT_ID";
    public static string AD_DEFAULT_REWARDVIDEO_ADMOB_ID = "YOUR_IOS_ADMOB_REWARDVIDEO_UNIT_ID";
    public static string AD_DEFAULT_NATIVE_FB_ID = string.Empty;
    public static string SERVER_URL = "http://config.example/advertise/advlist?appid=64";
}
