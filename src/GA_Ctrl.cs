/*
 * Static wrappers that send game analytics events, each a single AnalyticsCtrl.PostEvent call with
 * a category, an action and a label string. Screens call the matching method when the player acts.
 * No state is kept between calls.
 */
using UnityEngine;

public class GA_Ctrl
{

    //ga=======================================

    //ga点击分享
    public static void click_Share()
    {
        AnalyticsCtrl.PostEvent("HomeScreen", "Click", "Share");
    }
    //点击皮肤
    public static void click_Skin()
    {
        // The skin button is reported with the label "Shop", not "Skin".
        AnalyticsCtrl.PostEvent("HomeScreen", "Click", "Shop");
    }
    //点击设置
    public static void click_Set()
    {
        AnalyticsCtrl.PostEvent("HomeScreen", "Click", "Set");
    }
    //主界面签到
    public static void click_Signin(bool state)
    {
        // Concatenating with an empty string turns the bool into "True" or "False", so
        // click_Signin(true) posts HomeScreen / Signin / True.
        AnalyticsCtrl.PostEvent("HomeScreen", "Signin", "" + state);
    }
    //点击模式
    public static void click_Mode(string mode)
    {
        AnalyticsCtrl.PostEvent("HomeScreen", "Mode", mode);
    }
    //礼物
    public static void click_Gift(bool state)
    {
        AnalyticsCtrl.PostEvent("HomeScreen", "Gift", "" + state);
    }
    //关卡单词模式
    public static void click_Challenge(string ChallengeID, bool state)
    {
        // The challenge ID becomes the action, so each challenge shows up as its own action under
        // one category.
        AnalyticsCtrl.PostEvent("Challenge/Quest", ChallengeID, "" + state);
    }
    //玩过次数
    public static void FirstGamePlayNumber(int FirstDieTime)
    {
        AnalyticsCtrl.PostEvent("GamePlay", "FirstGamePlayNumber", "" + FirstDieTime);
    }
    //进入首页时间
    public static void PlayFirstHomeScreen(float FirstHomeScreen)
    {
        AnalyticsCtrl.PostEvent("GamePlay", "FirstHomeScreen", "" + FirstHomeScreen);
    }
    //ga皮肤购买
    public static void click_SkinBuy(string SkinID, bool state)
    {
        AnalyticsCtrl.PostEvent("SkinBuy", SkinID, "" + state);
    }
    //皮肤用video free play
    public static void click_SkinBuyWatchAd(string SkinID, bool state)
    {
        // The state is appended straight to the prefix, which gives labels such as
        // "DemovideowatchTrue" with no separator.
        AnalyticsCtrl.PostEvent("SkinBuy", SkinID, "Demovideowatch" + state);
    }
    //玩家死亡时间
    public static void EndlessLevelPlayTimeORHitScore(int DieTime, int HitScore)
    {
        // The death time goes in the action slot and the hit score in the label; for example, (42,
        // 7) posts EndlessLevelTime / 42 / 7.
        AnalyticsCtrl.PostEvent("EndlessLevelTime", "" + DieTime, "" + HitScore);
    }
    //复活界面（视频获取成功）
    public static void Fuhuo_VideoLoaded(bool state)
    {
        AnalyticsCtrl.PostEvent("ReviveScreen", "ScreenReviveLoaded", "" + state);
    }
    //复活插屏是否播出

    public static void Fuhuo_InterADShow(bool state)
    {
        AnalyticsCtrl.PostEvent("ReviveScreen", "InterAdShow", "" + state);
    }
    public static void Fuhuo_ContinueClick()
    {
        AnalyticsCtrl.PostEvent("ReviveScreen", "Click", "ContinueClick");
    }
    public static void Fuhuo_VideoWatchClick()
    {
        AnalyticsCtrl.PostEvent("ReviveScreen", "Click", "ReviveWatchClick");
    }

    //结算界面
    public static void JieSuan_VideoLoaded(bool state)
    {
        // Same shape as the revive-screen methods above, under the SettlementScreen category.
        AnalyticsCtrl.PostEvent("SettlementScreen", "SettlementScreenVideoLoaded", "" + state);
    }
    public static void JieSuan_VideoWatchClick()
    {
        AnalyticsCtrl.PostEvent("SettlementScreen", "Click", "VideoWatchClick");
    }
    public static void JieSuan_GiftClick()
    {
        AnalyticsCtrl.PostEvent("SettlementScreen", "Click", "GiftClick");
    }
    public static void JieSuan_GoHomeClick()
    {
        AnalyticsCtrl.PostEvent("SettlementScreen", "Click", "GoHomeClick");
    }
    public static void JieSuan_RestarClick()
    {
        AnalyticsCtrl.PostEvent("SettlementScreen", "Click", "RestarClick");
    }

    //游戏评价界面是否评价，游戏时长，最高分
    public static void click_Evaluationpage_Yes(float GameTime, int BestScore)
    {
        // Values are joined to their names, so GameTime 12.5 and best score 30 give the action
        // "GameTime12.5" and the label "BestScore30". The float text follows the current culture.
        AnalyticsCtrl.PostEvent("Evaluationpage_yes", "GameTime" + GameTime, "BestScore" + BestScore);
    }
    public static void click_Evaluationpage_No(float GameTime, int BestScore)
    {
        AnalyticsCtrl.PostEvent("Evaluationpage_No", "GameTime" + GameTime, "BestScore" + BestScore);
    }
    //分享到facebook
    public static void click_skinshare(bool state)
    {
        AnalyticsCtrl.PostEvent("Sharescene", "skinshare", "" + state);
    }
    public static void click_rankshare(bool state)
    {
        AnalyticsCtrl.PostEvent("Sharescene", "rankshare", "" + state);
    }
    //上线切换模式，人数统计
    public static void PlayerCount(string mode, int count)
    {
        // The mode is the action and the player count is the label.
        AnalyticsCtrl.PostEvent("PlayerCount", mode, "" + count);
    }

    public static void OpenGame()
    {
        // Action and label are both empty, so only the category identifies the event.
        AnalyticsCtrl.PostEvent("OpenGame", "", "");
    }

    public static void EnterGame()
    {
        AnalyticsCtrl.PostEvent("EnterGame", "", "");
    }

    public static void Level(int level, bool state)
    {
        // The level number is the action and the outcome is the label; for example, Level(4,
        // false) posts Level / 4 / False.
        AnalyticsCtrl.PostEvent("Level", "" + level, "" + state);
    }
    public static void interlodingtime(string leixing, long va)
    {
        // The type string is the action and the long value is the label.
        AnalyticsCtrl.PostEvent("interlodingtime", "" + leixing, "" + va);
    }
}
