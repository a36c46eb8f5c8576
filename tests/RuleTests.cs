// Tests of the rules, branches and error paths that the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each rule runs through real game objects. Most cases go through Isolated.Run, and each asserts
/// what the previous step left in PlayerPrefs or on screen.
/// </summary>
public class RuleTests
{
    [Fact]
    public void Data_tables_parse_packed_strings_once_and_draw_in_range()
    {
        // Rows are split on ':' and values on ',', so "1,2:3,4,5" gives the rows [1,2] and
        // [3,4,5].
        ParameterData platforms = new ParameterData { parameter = "1,2:3,4,5" };
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4, 5 } }, platforms.TerraceDataAry);
        // The same array instance on two reads shows the packed string is parsed once and cached.
        Assert.Same(platforms.TerraceDataAry, platforms.TerraceDataAry);

        CheckPointData checkPoint = new CheckPointData { parameter = "4,7,9", interval = "2,5" };
        // Draws 300 times so each of the three ids turns up.
        List<int> ids = Enumerable.Range(0, 300).Select(_ => checkPoint.parameterId).ToList();
        Assert.Equal(new[] { 4, 7, 9 }, ids.Distinct().OrderBy(i => i));
        List<int> intervals = Enumerable.Range(0, 300).Select(_ => checkPoint.yInterval).ToList();
        // An interval of "2,5" yields magnitudes 2 to 4 with either sign, so 5 itself is never
        // drawn.
        Assert.Equal(new[] { -4, -3, -2, 2, 3, 4 }, intervals.Distinct().OrderBy(i => i));
        Assert.Equal(0, new CheckPointData().yInterval);

        // A bare "-1" price is read as -1. Otherwise the number after the colon is used.
        Assert.Equal(-1, new ShopData { price = "-1" }.ItemPrice);
        ShopData shop = new ShopData { price = "x:4.99", award = "7:3" };
        Assert.Equal(4.99f, shop.ItemPrice);
        // Changing price after the first read has no effect, because ItemPrice keeps its first
        // parsed value.
        shop.price = "x:1";
        Assert.Equal(4.99f, shop.ItemPrice);
        Assert.Equal((7, 3), (shop.awardId, shop.awardNum));

        // "5:10:20" means id 5 with an amount drawn from 10 to 20, both ends included. 500 draws
        // make both bounds appear.
        PackageData pack = new PackageData { award = "5:10:20" };
        List<int> amounts = Enumerable.Range(0, 500).Select(_ => pack.AwardNum).ToList();
        Assert.Equal((5, 10, 20), (pack.AwardId, amounts.Min(), amounts.Max()));

        ArenaLayoutData arena = new ArenaLayoutData { parameter = "3,1,2", color = "AA0000:BB0000:00CC00" };
        Assert.Equal(new[] { 3, 1, 2 }, arena.parameterArray);
        // Colours split on ':' fill obstacle colour, obstacle HDR and security HDR in that order.
        Assert.Equal(("AA0000", "BB0000", "00CC00"), (arena.obstacleColor, arena.obstacleHDR, arena.securityHDR));
        Assert.Equal((0, 20), (new LoginPackData { award = "0:20" }.AwardId, new LoginPackData { award = "0:20" }.AwardNum));
        Assert.Equal(30, new TaskData { award = "0:30" }.AwardNum);
    }

    [Fact]
    public void User_profile_defaults_and_save_load() => Isolated.Run(UserProfile);

    static void UserProfile()
    {
        // Saving a default User leaves the preset gem count of 40 in place and writes no GameNum
        // key.
        PlayerPrefs.SetInt("user._gem", 40);
        PlayerPrefsExtend.Save("user", new User());
        Assert.Equal(40, PlayerPrefs.GetInt("user._gem"));
        Assert.False(PlayerPrefs.HasKey("user.GameNum"));

        User user = PlayerPrefsExtend.GetValue<User>("user");
        Assert.Equal((40, 0), (user.Gem, user.GameNum));
        // Defaults are filled in on load. ArenaLevel reports 1 while the stored _arenaLevel field
        // stays 0.
        Assert.Equal((3001, 101, 1, 1, 1), (user.UseSkin, user.UseTailing, user.TaskId, user.DailyBonusId, user.ArenaLevel));
        Assert.Equal(0, user._arenaLevel);

        Assert.Equal(new[] { 3001 }, User.Mange.UserSkinArray);
        // Skins are persisted as one '+'-joined string.
        Assert.Equal("3001", PlayerPrefs.GetString("user.skins"));
        User.Mange.addSkin(3005);
        // Adding 3005 twice stores it once.
        User.Mange.addSkin(3005);
        Assert.Equal("3001+3005", PlayerPrefs.GetString("user.skins"));
        // changeGem writes through to PlayerPrefs: 40 - 15 = 25.
        User.Mange.changeGem(-15);
        Assert.Equal(25, PlayerPrefsExtend.GetValue<User>("user").Gem);
        // A negative level is stored as 0.
        User.Mange.ArenaLevel = -3;
        Assert.Equal(0, PlayerPrefs.GetInt("user._arenaLevel"));

        // Round-trips a type other than User, to check float and long fields. An unset string
        // comes back as empty, not null.
        PlayerPrefsExtend.Save("other", new OtherFields { speed = 2.5f, seconds = 90 });
        OtherFields other = PlayerPrefsExtend.GetValue<OtherFields>("other");
        Assert.Equal((2.5f, 90L, string.Empty), (other.speed, other.seconds, other.note));
    }

    public class OtherFields
    {
        public float speed;
        public long seconds;
        public string note;
    }

    [Fact]
    public void Checkpoints_repeat_to_their_distribution_and_endless_reuses_the_last_five() => Isolated.Run(Checkpoints);

    static void Checkpoints()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        GameManage game = host.Scene.Game;
        // ToPoint is recomputed whenever CurrentArenaType is set, so each level change below is
        // followed by setting it again. Level 1 needs 6, level 4 needs 10, and level 15 needs 12.
        game.CurrentArenaType = ArenaType.StageMode;
        Assert.Equal(6, game.ToPoint);
        User.Mange.ArenaLevel = 4;
        game.CurrentArenaType = ArenaType.StageMode;
        Assert.Equal(10, game.ToPoint);
        User.Mange.ArenaLevel = 15;
        game.CurrentArenaType = ArenaType.StageMode;
        Assert.Equal(12, game.ToPoint);
        // Puts the level back so the endless run below starts from level 1.
        User.Mange.ArenaLevel = 1;

        host.Do("click EndlessMode", "wait 1");
        // Nineteen passes take the run past the twelfth tier, up to tier 24.
        for (int i = 0; i < 19; i++) host.Do("pass");
        // Only parameter rows 1 and 2, used by the first six tiers, have three platforms with a
        // safe tempId 0 first; tiers past the twelve templates come from tiers 8 to 12.
        foreach (KeyValuePair<int, Building> live in game.surviveBuildingDic.Where(pair => pair.Key > 12))
        {
            List<Terrace> platforms = Host.Platforms(live.Value);
            // No tier past 12 may have the three-platform, safe-first layout of rows 1 and 2.
            Assert.False(platforms.Count == 3 && platforms[0].tempId == 0 && platforms[0].terraceType == TerraceType.Security);
        }
        Assert.Contains(24, game.surviveBuildingDic.Keys);
    }

    [Fact]
    public void Landing_after_three_passes_smashes_and_passes_are_scored_by_consecutive_count() => Isolated.Run(Landings);

    static void Landings()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        GameManage game = host.Scene.Game;
        // In endless mode the nth consecutive pass scores 2n, so two passes give 2 + 4 = 6.
        host.Do("click EndlessMode", "wait 1", "pass", "pass");
        Assert.Equal(6, game.PlayScore);
        Building third = host.BuildingBelow();
        host.Land(TerraceType.Security);
        // Bouncing on a safe platform keeps the ball on the same building and resets the streak.
        Assert.Same(third, host.BuildingBelow());
        host.Do("pass");
        // After the reset the first pass scores 2 again: 6 + 2 = 8. The longest streak so far is
        // 2.
        Assert.Equal(8, game.PlayScore);
        Assert.Equal(2, User.Mange.SinglePassMaxNum);

        host.Do("pass", "pass");
        // The streak grows to three passes, adding 4 + 6 = 18.
        Assert.Equal(18, game.PlayScore);
        Building smashed = host.BuildingBelow();
        // A landing after three passes smashes the obstacle instead of ending the game. The
        // building is replaced and the score stays 18.
        host.Land(TerraceType.Obstacle);
        Assert.Equal(GameState.InGame, game.CurrentGameState);
        Assert.NotSame(smashed, host.BuildingBelow());
        Assert.Equal(18, game.PlayScore);
        Assert.Equal(5, User.Mange.ThroughObstacles);
    }

    [Fact]
    public void Revive_is_offered_below_three_quarters_of_the_record_or_after_five_games() => Isolated.Run(ReviveRules);

    static void ReviveRules()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        // The record is 4 and 3 is at least three quarters of 4. With four games since the last
        // interval, no revive is offered.
        User.Mange.TaskId = 8;
        User.Mange.StageMaxScore = 4;
        User.Mange.GameIntervalNum = 4;
        ScoreThreeAndDie(host, "click StageMode");
        Assert.True(host.Shown("Battle/Clearing"));

        // Score 3 is below 7.5, three quarters of 10, so the revive screen appears. Backing out of
        // it leads to the clearing screen.
        User.Mange.StageMaxScore = 10;
        ScoreThreeAndDie(host, "click Restart");
        Assert.True(host.Shown("Battle/RiseAgain"));
        host.Do("click RiseAgain/Back");
        Assert.True(host.Shown("Battle/Clearing"));

        User.Mange.StageMaxScore = 4;
        // The score rule alone fails again, so the revive is offered here by the five-game rule.
        User.Mange.GameIntervalNum = 5;
        ScoreThreeAndDie(host, "click Restart");
        Assert.True(host.Shown("Battle/RiseAgain"));
    }

    /// <summary>
    /// In stage mode the nth pass scores n, so two passes make 1 + 2 = 3. The safe bounce adds
    /// nothing and the obstacle ends the run.
    /// </summary>
    static void ScoreThreeAndDie(Host host, string start)
    {
        host.Do(start, "wait 1", "pass", "pass");
        host.Land(TerraceType.Security);
        host.Land(TerraceType.Obstacle);
        // Reads the score from whichever end screen is showing.
        Assert.Equal(3, int.Parse(host.Text("Battle/Clearing/Score") ?? host.Text("Battle/RiseAgain/Score")));
    }

    [Fact]
    public void Revive_ends_the_game_when_the_ring_runs_out_the_video_fails_or_none_is_loaded()
    {
        Isolated.Run(ReviveEndings);
        Isolated.Run(NoVideoNoRevive);
    }

    static void ReviveEndings()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        User.Mange.TaskId = 8;
        User.Mange.StageMaxScore = 100;
        host.Do("click StageMode", "wait 1");
        // Dying with a record of 100 offers a revive.
        host.Land(TerraceType.Obstacle);
        host.Do("wait 9");
        // The ring still shows after 9 seconds and has run out by 10.5, which then leads to the
        // clearing screen.
        Assert.True(host.Shown("Battle/RiseAgain"));
        host.Do("wait 1.5");
        Assert.False(host.Shown("Battle/RiseAgain"));
        Assert.True(host.Shown("Battle/Clearing"));

        host.Do("click Restart", "wait 1");
        host.Land(TerraceType.Obstacle);
        host.Scene.Canvas.Find("Battle/RiseAgain/Continue").GetComponent<Button>().onClick.Invoke();
        // A failed reward video ends the game at once. The state stays GameOver a second later, no
        // revive is counted, and two games are recorded.
        AdMgr.Instance.OnRewardPlayFailed();
        Assert.False(host.Shown("Battle/RiseAgain"));
        Assert.Equal(GameState.GameOver, host.Scene.Game.CurrentGameState);
        host.Do("wait 1");
        Assert.Equal(GameState.GameOver, host.Scene.Game.CurrentGameState);
        Assert.Equal(0, User.Mange.RiseAgainCount);
        Assert.Equal(2, User.Mange.GameNum);
    }

    static void NoVideoNoRevive()
    {
        StringWriter log = Play.Log();
        Host host;
        // The host is built inside the using block, so its startup requests reach this server. The
        // reward list holds only mobvista, which never loads a video.
        using (new ConfigServer("{\"country_code\": \"US\"}", "{\"int\": [], \"rew\": [{\"name\": \"mv\", \"val\": \"m\"}], \"conf\": {}}"))
        {
            host = new Host();
        }
        host.ClaimDailyBonus();
        User.Mange.StageMaxScore = 100;
        host.Do("click StageMode", "wait 1");
        host.Land(TerraceType.Obstacle);
        // With no video loaded, dying goes straight to clearing. The revive-loaded event is logged
        // once, with False.
        Assert.True(host.Shown("Battle/Clearing"));
        Assert.Equal(1, log.Count("category=ReviveScreen action=ScreenReviveLoaded label=False"));
    }

    [Fact]
    public void Daily_bonus_cooldown_and_login_day_reset()
    {
        Isolated.Run(BonusCooldown);
        Isolated.Run(LoginAfterADay);
        Isolated.Run(LoginWithinADay);
    }

    static void BonusCooldown()
    {
        // Bonus day 2 comes due 3.5 seconds from now.
        PlayerPrefs.SetInt("user._dailyBonusId", 2);
        PlayerPrefs.SetString("user.DailyBonusTime", DateTime.Now.AddSeconds(3.5).ToString());
        Host host = new Host();
        Assert.False(host.Shown("Hall/DailyBonus"));
        // While cooling down, the panel is hidden and its countdown text reads under ten seconds.
        Assert.StartsWith("00:00:0", host.Scene.Canvas.Find("Hall/DailyBonus/RemainingTime").GetComponent<Text>().text);
        host.Do("wait 3");
        // Once the time passes, the day-2 claim shows and the hall UI is hidden. Claiming it sets
        // the gems to 30 and advances the bonus id to 3.
        Assert.True(host.Shown("Hall/DailyBonus/Day2/Receive"));
        Assert.False(host.Shown("Hall/HallUI"));
        host.Do("click Day2/Receive");
        Assert.Equal(30, User.Mange.Gem);
        Assert.Equal(3, User.Mange.DailyBonusId);
    }

    static void LoginAfterADay()
    {
        // A last login just over 24 hours ago resets the package id from 3 to 1 and rewrites
        // loginTime to about now.
        PlayerPrefs.SetString("user.loginTime", DateTime.Now.AddHours(-24).AddSeconds(-5).ToString());
        PlayerPrefs.SetString("user.PackageTime", DateTime.Now.ToString());
        PlayerPrefs.SetInt("user._packageId", 3);
        new Host();
        Assert.Equal(1, User.Mange.PackageId);
        // The saved string round-trips because ToString and Convert.ToDateTime both use the
        // current culture.
        Assert.True(DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("user.loginTime")) < TimeSpan.FromMinutes(1));
    }

    static void LoginWithinADay()
    {
        // A login 23 hours ago keeps package 3 and leaves loginTime untouched.
        string loginTime = DateTime.Now.AddHours(-23).ToString();
        PlayerPrefs.SetString("user.loginTime", loginTime);
        PlayerPrefs.SetString("user.PackageTime", DateTime.Now.ToString());
        PlayerPrefs.SetInt("user._packageId", 3);
        new Host();
        Assert.Equal(3, User.Mange.PackageId);
        Assert.Equal(loginTime, PlayerPrefs.GetString("user.loginTime"));
    }

    [Fact]
    public void Terrace_materials_take_hex_colours() => Isolated.Run(HexColours);

    static void HexColours()
    {
        TerraceMaterialManage materials = BaseManage<TerraceMaterialManage>.Manage;
        // The arguments are obstacle colour, obstacle emission, security emission and smashed
        // colour. Hex is read case-insensitively, so "FF8000" gives (1, 128/255, 0).
        materials.setMatericalColor("FF8000", "00ff10", "0000FF", "102030");
        Material obstacle = materials.getMaterial(TerraceType.Obstacle);
        Assert.Equal(new Color(1, 128 / 255f, 0), obstacle.GetColor("_Color"));
        Assert.Equal(new Color(0, 1, 16 / 255f), obstacle.GetColor("_EmissionColor"));
        Assert.Equal(new Color(0, 0, 1), materials.getMaterial(TerraceType.Security).GetColor("_EmissionColor"));
        // Security's main colour is never set by this call.
        Assert.Equal(default(Color), materials.getMaterial(TerraceType.Security).GetColor("_Color"));
        Assert.Equal(new Color(16 / 255f, 32 / 255f, 48 / 255f), materials.getMaterial(TerraceType.Smashed).GetColor("_Color"));
        // getMaterial hands out the same material asset as Resources.Load, so the colours change
        // the shared asset.
        Assert.Same(obstacle, Resources.Load<Material>("Materials/obstacle"));
        // A four-digit hex string throws.
        Assert.ThrowsAny<Exception>(() => materials.setMatericalColor("FF80", "000000", "000000", "000000"));
    }

    [Fact]
    public void Interstitials_follow_the_new_user_count_and_interval_rules() => Isolated.Run(InterstitialRules);

    static void InterstitialRules()
    {
        StringWriter log = Play.Log();
        new Host();
        // ServerConfig's static properties are set through reflection.
        Action<string, int> set = (name, value) => typeof(ServerConfig).GetProperty(name).SetValue(null, value);
        // Counts the log line ShowInterAd writes each time it shows an interstitial.
        Func<int> shown = () => log.Count("播放插屏，数据清空");

        AdMgr.Instance.ShowInterAd();
        // A fresh install shows no interstitial.
        Assert.Equal(0, shown());

        // The day marker is moved three days back while the install time stays now. A no-ad time
        // of 100 still blocks the ad.
        PlayerPrefs.SetString("OneDay", ((DateTime.Now - DateTime.MinValue).Days - 3).ToString());
        PlayerPrefs.SetString("HW_InstallTime", AdMgr.GetSecondsByCurrentTime().ToString());
        set("NewUserNoAdTime", 100);
        AdMgr.Instance.ShowInterAd();
        Assert.Equal(0, shown());

        set("NewUserNoAdTime", 0);
        set("Interadscount", 2);
        set("InterAdsInteral", 1000);
        // With a count of 2 and an interval of 1000, three requests show two ads.
        for (int i = 0; i < 3; i++) AdMgr.Instance.ShowInterAd();
        Assert.Equal(2, shown());

        set("Interadscount", 0);
        // Setting the count to 0 while the interval stays 1000 blocks the next ad. Dropping the
        // interval to 0 lets it show.
        AdMgr.Instance.ShowInterAd();
        Assert.Equal(2, shown());
        set("InterAdsInteral", 0);
        AdMgr.Instance.ShowInterAd();
        Assert.Equal(3, shown());
    }

    [Fact]
    public void Ad_cycle_moves_past_an_unloaded_network_to_the_next_stays_on_a_loaded_one_and_shows_it() => Isolated.Run(AdCycleSteps);

    static void AdCycleSteps()
    {
        StringWriter log = Play.Log();
        // unity has no interstitial wrapper, so like mobvista it never loads.
        string list = "{\"int\": [{\"name\": \"mv\", \"val\": \"m\"}, {\"name\": \"un\", \"val\": \"u\"}, {\"name\": \"al\", \"val\": \"a\"},"
            + " {\"name\": \"fb3\", \"val\": \"f3\"}], \"rew\": [], \"conf\": {}}";
        using (new ConfigServer("{\"country_code\": \"US\"}", list))
        {
            new Host();
        }
        // Engine.Run(9) lets the cycle step from mobvista to unity to applovin. It then stays on
        // applovin, which loads, and never reaches facebook_3.
        Engine.Run(9);
        string[] steps = log.ToString().Split('\n').Where(l => l.StartsWith("InterAds")).ToArray();
        Assert.Equal(new[] { "InterAdsmobvista", "InterAdsunity", "InterAdsapplovin", "InterAdsapplovin" }, steps);
        AdMgr.Instance.ShowInterAd();
        Assert.Equal(1, log.Count("Applovin inter show"));
        Assert.Equal(0, log.Count("facebook_3 one is loading"));
    }

    [Fact]
    public void Server_answer_drops_unknown_and_empty_entries_and_a_bad_answer_keeps_the_defaults()
    {
        Isolated.Run(PartialAnswer);
        Isolated.Run(BadAnswer);
    }

    static void PartialAnswer()
    {
        // The unknown name "xx", the empty fb2 value and the al entry without a value are dropped,
        // leaving only am2 as admob_2.
        string list = "{\"int\": [{\"name\": \"xx\", \"val\": \"1\"}, {\"name\": \"fb2\", \"val\": \"\"}, {\"name\": \"am2\", \"val\": \"a2\"}, {\"name\": \"al\"}],"
            + " \"rew\": [], \"nat\": [{\"name\": \"fb1\", \"val\": \"n1\"}], \"conf\": {\"interadsinteral\": 12}}";
        using (new ConfigServer("{\"country_code\": \"US\"}", list))
        {
            new Host();
        }
        Assert.Equal(new[] { "admob_2:a2" }, ServerConfig.GetInterAdConfig().Select(p => p.Key + ":" + p.Value));
        // The empty reward list falls back to facebook_1 then admob_1.
        Assert.Equal(new[] { "facebook_1", "admob_1" }, ServerConfig.GetRewardvideoAdConfig().Select(p => p.Key));
        Assert.Equal(new[] { "facebook_1:n1" }, ServerConfig.GetNativeAdConfig().Select(p => p.Key + ":" + p.Value));
        // Conf keys absent from a parsed answer become 0 rather than keeping their defaults.
        Assert.Equal((12, 0, 0), (ServerConfig.InterAdsInteral, ServerConfig.Interadscount, ServerConfig.NewUserNoAdDay));
    }

    static void BadAnswer()
    {
        StringWriter log = Play.Log();
        // Neither answer parses, so no country code is stored and every setting keeps its default.
        using (new ConfigServer("not json", "<html>"))
        {
            new Host();
        }
        Assert.False(PlayerPrefs.HasKey("Hw_UserCountryCode"));
        Assert.Equal(new[] { "facebook_1", "admob_1" }, ServerConfig.GetInterAdConfig().Select(p => p.Key));
        // The defaults are an interval of 30, a count of 3 and three no-ad days. The default
        // interstitial list starts loading facebook_1 once.
        Assert.Equal((30, 3, 3), (ServerConfig.InterAdsInteral, ServerConfig.Interadscount, ServerConfig.NewUserNoAdDay));
        Assert.Equal(1, log.Count("InterAd facebook_1 one is loading"));
    }
}
