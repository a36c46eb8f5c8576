/*
 * Android defaults. ServerConfig.InitConfig builds the fallback interstitial, rewarded-video and
 * native lists from these ad IDs, and ServerConfig requests SERVER_URL with a country parameter
 * appended.
 */
using UnityEngine;

public class Config_Android {

    public  static string AD_DEFAULT_INTER_FB_ID = "YOUR_ANDROID_FB_INTER_PLACEMENT_ID";
    public  static string AD_DEFAULT_INTER_ADMOB_ID = "YOUR_ANDROID_ADMOB_INTER_UNIT_ID";
    public  static string AD_DEFAULT_REWARDVIDEO_FB_ID = "YOUR_ANDROID_FB_REWARDVIDEO_PLACEMENT_ID";
    public  static string AD_DEFAULT_REWARDVIDEO_ADMOB_ID = "YOUR_ANDROID_ADMOB_REWARDVIDEO_UNIT_ID";
    public  static string AD_DEFAULT_NATIVE_FB_ID = string.Empty;
    public static string SERVER_URL = "http://config.example/advertise/advlist?appid=63";
}
