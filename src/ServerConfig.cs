using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System;

public class ServerConfig : MonoBehaviour
{
    private static string NewUserNoAdTimeKey = "noadtime";
    private static string NativeFBMissClickPrKey = "nfmcpr";
    private static string NativeMVMissClickPrKey = "nmmcpr";
    private static string InterAdsInteralKey = "interadsinteral";
    private static string Gift_TimeKey = "gift_time";
    private static string InteradscountKey = "interadscount";
    private static string NewUserNoAdDayKey = "noadday";

    private static string AD_INTER_KEY = "int";         //插屏
    private static string AD_REWARDVIDEO_KEY = "rew";    //视频
    private static string AD_NATIVE_KEY = "nat";        //原生
    private static string App_Config_KEY = "conf";      //配置信息

    private static string CC_COUNTRY_CODE = "country_code"; //国家码

    public static int NativeFBMissClickPr { get; private set; } //原生广告FB误点概率,[30,50]
    public static int NativeMVMissClickPr { get; private set; }//原生广告网盟误点概率,[30,50]
    public static int NewUserNoAdTime { get; private set; } //新用户期间，广告秒数限制,[0-86400]
    public static int InterAdsInteral { get; private set; } //插屏广告间隔秒数
    public static int Gift_Time { get; private set; } //礼物间隔秒数
    public static int Interadscount { get; private set; } //插屏间隔局数
    public static int NewUserNoAdDay { get; private set; } //新用户期间，广告天数限制
    public static List<KeyValuePair<string, string>> InterArr;//[["",""],["",""]]插屏广告队列
    public static List<KeyValuePair<string, string>> RewardvideoArr;//视频广告队列
    public static List<KeyValuePair<string, string>> NativeArr;//原生广告队列
    //默认的广告id
    private static List<KeyValuePair<string, string>> InterDefaultArr;
    private static List<KeyValuePair<string, string>> RewardvideoDefaultArr;
    private static List<KeyValuePair<string, string>> NativeDefaultArr;

    // 平台对应名称的映射表
    private static Dictionary<string, string> ADNameMap = new Dictionary<string, string> { { "fb1", "facebook_1" },
        { "fb2", "facebook_2" },
        { "fb3", "facebook_3" },
        { "am1", "admob_1" },
        { "am2", "admob_2" },
        { "am3", "admob_3" },
        { "un", "unity" },
        { "al", "applovin" },
        { "vu", "vungle" },
        {"mv","mobvista"}
    };





    //服务端信息存储过程
    #region ServevrConfig
    //插屏广告
    public static List<KeyValuePair<string, string>> GetInterAdConfig()
    {
        Debug.Log(InterArr.Count);
        if (InterArr.Count == 0)
        {
            return InterDefaultArr;
        }
        else
        {
            return InterArr;
        }

    }
    //视频广告
    public static List<KeyValuePair<string, string>> GetRewardvideoAdConfig()
    {
        if (RewardvideoArr.Count == 0)
        {
            return RewardvideoDefaultArr;
        }
        else
        {
            return RewardvideoArr;
        }
    }

    //原生广告
    public static List<KeyValuePair<string, string>> GetNativeAdConfig()
    {
        if (NativeArr.Count == 0)
        {
            return NativeDefaultArr;
        }
        else
        {
            return NativeArr;
        }
    }

    //启动程序检查，是否安装插屏时间已经存储，如果没有则存储当前时间
    private void Awake()
    {
        if (PlayerPrefs.HasKey("HW_InstallTime"))
        {
            Debug.Log(PlayerPrefs.GetString("HW_InstallTime"));
        }
        else
        {
            PlayerPrefs.SetString("HW_InstallTime", GetSecondsByCurrentTime().ToString());
        }
        //获取现在的天数，用于配置新版玩家无广告播出期间
        if (PlayerPrefs.HasKey("OneDay"))
        {
            Debug.Log(PlayerPrefs.GetString("OneDay"));
        }
        else
        {
            PlayerPrefs.SetString("OneDay", (System.DateTime.Now - System.DateTime.MinValue).Days.ToString());
        }
        //初始化配置，有的话读取现有配置
        InitConfig();
        //初始化服务器参数
        NativeFBMissClickPr = 0;
        NativeMVMissClickPr = 0;
        NewUserNoAdTime = 0;
        InterAdsInteral = 30;
        Gift_Time = 60;
        Interadscount = 3;
        NewUserNoAdDay = 3;

        //获取下载服务器信息
        Debug.Log("加载服务端信息");
        string url = Config_Android.SERVER_URL;
#if !UNITY_EDITOR && !UNITY_ANDROID && UNITY_IOS
        url = Config_IOS.SERVER_URL;
#endif
        if (PlayerPrefs.HasKey("Hw_UserCountryCode") && PlayerPrefs.GetString("Hw_UserCountryCode") != null && PlayerPrefs.GetString("Hw_UserCountryCode") != string.Empty)
        {
            string code = PlayerPrefs.GetString("Hw_UserCountryCode");
            string newUrl = url + "&country=" + code;
            StartCoroutine(LoadProcess(newUrl));
        }
        else
        {
            GetCountryCode();
        }
    }

    private void InitConfig()
    {
        InterArr = new List<KeyValuePair<string, string>>();
        RewardvideoArr = new List<KeyValuePair<string, string>>();
        NativeArr = new List<KeyValuePair<string, string>>();

        InterDefaultArr = new List<KeyValuePair<string, string>>();
        InterDefaultArr.Add(new KeyValuePair<string, string>("facebook_1", Config_Android.AD_DEFAULT_INTER_FB_ID));
        InterDefaultArr.Add(new KeyValuePair<string, string>("admob_1", Config_Android.AD_DEFAULT_INTER_ADMOB_ID));

        RewardvideoDefaultArr = new List<KeyValuePair<string, string>>();
        RewardvideoDefaultArr.Add(new KeyValuePair<string, string>("facebook_1", Config_Android.AD_DEFAULT_REWARDVIDEO_FB_ID));
        RewardvideoDefaultArr.Add(new KeyValuePair<string, string>("admob_1", Config_Android.AD_DEFAULT_REWARDVIDEO_ADMOB_ID));

        NativeDefaultArr = new List<KeyValuePair<string, string>>();
        NativeDefaultArr.Add(new KeyValuePair<string, string>("facebook_1", Config_Android.AD_DEFAULT_NATIVE_FB_ID));

    }
    //网络检查
    public void GetServerNetWork(string url)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("网络不可用，等待30秒");
            Invoke("GetServerNetWork", 30);
        }
        else
        {
            StartCoroutine(LoadProcess(url));
        }
    }

    IEnumerator LoadProcess(string url)
    {
        Debug.Log("请求服务器信息:" + url);
        WWW newUrl = new WWW(url);

        yield return newUrl;

        string configStr = newUrl.text;
        Debug.Log("AD Config content:" + configStr);

        try
        {
            JSONNode readData = JSONNode.Parse(configStr);

            //按照接口定义，提取插屏、视频、原生广告相关数据
            JSONArray InterArrayJ = readData[AD_INTER_KEY].AsArray;
            JSONArray RewardvideoArrayJ = readData[AD_REWARDVIDEO_KEY].AsArray;
            JSONArray NativeArrayJ = readData[AD_NATIVE_KEY].AsArray;
            JSONNode appConfigsJ = readData[App_Config_KEY];

            foreach (JSONNode adInfo in InterArrayJ)
            {
                if (ADNameMap.ContainsKey(adInfo["name"]) && adInfo["val"] != string.Empty && adInfo["val"] != null)
                {
                    InterArr.Add(new KeyValuePair<string, string>(ADNameMap[adInfo["name"]], adInfo["val"]));
                }
            }
            foreach (JSONNode adInfo in RewardvideoArrayJ)
            {
                if (ADNameMap.ContainsKey(adInfo["name"]) && adInfo["val"] != string.Empty && adInfo["val"] != null)
                {
                    RewardvideoArr.Add(new KeyValuePair<string, string>(ADNameMap[adInfo["name"]], adInfo["val"]));
                }
            }
            foreach (JSONNode adInfo in NativeArrayJ)
            {
                if (ADNameMap.ContainsKey(adInfo["name"]) && adInfo["val"] != string.Empty && adInfo["val"] != null)
                {
                    NativeArr.Add(new KeyValuePair<string, string>(ADNameMap[adInfo["name"]], adInfo["val"]));
                }
            }

            //广告误点概率
            NativeFBMissClickPr = appConfigsJ[NativeFBMissClickPrKey].AsInt;
            NativeMVMissClickPr = appConfigsJ[NativeMVMissClickPrKey].AsInt;
            NewUserNoAdTime = appConfigsJ[NewUserNoAdTimeKey].AsInt;
            InterAdsInteral = appConfigsJ[InterAdsInteralKey].AsInt;
            Gift_Time = appConfigsJ[Gift_TimeKey].AsInt;
            Interadscount = appConfigsJ[InteradscountKey].AsInt;
            NewUserNoAdDay = appConfigsJ[NewUserNoAdDayKey].AsInt;
            Debug.Log("NativeFBMissClickPr" + NativeFBMissClickPr + "NativeMVMissClickPr" + NativeMVMissClickPr + "NewUserNoAdTime" + NewUserNoAdTime + "InterAdsInteral" + InterAdsInteral + "Gift_Time" + Gift_Time);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Server Error:" + e.Message);
        }
        finally
        {
            Debug.Log("AdMgr getArr()");
            AdMgr.Instance.GetArr();
        }
    }

    //通过网络获取国家码
    public void GetCountryCode()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("网络不可用，等待10秒");
            Invoke("GetCountryCode", 10);
        }
        else
        {
            StartCoroutine(LoadProcess());
        }
    }

    IEnumerator LoadProcess()
    {
        Debug.Log("通过网络反向确定国家码");
        string url = "http://config.example/advertise/getcountry";
        WWW newUrl = new WWW(url);
        yield return newUrl;

        string configStr = newUrl.text;
        string countryCode = "-1";
        Debug.Log("Country code content:" + configStr);

        try
        {
            JSONNode readData = JSONNode.Parse(configStr);
            JSONNode countryCodeJ = readData[CC_COUNTRY_CODE];
            countryCode = countryCodeJ;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Server Error:" + e.Message);
        }
        string serverUrl = Config_Android.SERVER_URL;
#if UNITY_EDITOR || UNITY_ANDROID
        serverUrl = Config_Android.SERVER_URL;
#elif UNITY_IOS
        serverUrl = Config_IOS.SERVER_URL;
#else
        yield break;
#endif
        Debug.Log("CountryCode:" + countryCode);
        serverUrl = serverUrl + "&country=" + countryCode;
        if (countryCode != "-1")
        {
            PlayerPrefs.SetString("Hw_UserCountryCode", countryCode);
        }
        StartCoroutine(LoadProcess(serverUrl));

    }
    #endregion

    /// <summary>
    /// 获取当前秒数
    /// </summary>
    /// <returns></returns>
    public static long GetSecondsByCurrentTime()
    {
        DateTime d1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (int)(DateTime.UtcNow - d1).TotalSeconds;
    }


    //字符串转数字
    public static int StringToInt(string val, int defVal)
    {
        int ret;
        return int.TryParse(val, out ret) ? ret : defVal;
    }

}
