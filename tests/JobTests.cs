// One test for each job of shared/JOBS.md, played from the job's start through the example's scene
// and host, as a player and the engine would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact hands a static body to Isolated.Run, which loads this assembly again in a new load
/// context and finds the body there by its declaring type and name as a static method. The body's
/// statics, such as User.Mange, DataManage and the engine clock, therefore belong to a new game.
/// Test parallelization is turned off because Run sets the process-wide PLAYERPREFS_PATH variable
/// and HttpClient.DefaultProxy.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Ad list with one interstitial and one reward entry, each named fb1, and a conf block with
    /// no-ad time and day at zero. Interstitial and RewardVideo swap an entry with string.Replace,
    /// so the text they search for must match this literal exactly, spacing included; if it doesn't
    /// match, fb1 stays in the list and no error is raised.
    /// </summary>
    const string AllNetworks = "{\"int\": [{\"name\": \"fb1\", \"val\": \"f1\"}], \"rew\": [{\"name\": \"fb1\", \"val\": \"r1\"}], \"nat\": [],"
        + " \"conf\": {\"noadtime\": 0, \"noadday\": 0, \"interadsinteral\": 30, \"interadscount\": 2}}";

    /// <summary>
    /// The method group is only used for its name and declaring type; the call that runs is the
    /// copy in the new context.
    /// </summary>
    [Fact]
    public void Launch_to_the_hall() => Isolated.Run(Launch);

    static void Launch()
    {
        // The seeds are written before the Host is made, so the start-up screens read them: the
        // hall texts below show 12, 34 and 56, and arena level 3 picks texture_3.
        PlayerPrefs.SetInt("user.StageMaxScore", 12);
        PlayerPrefs.SetInt("user.EndlessScore", 34);
        PlayerPrefs.SetInt("user._gem", 56);
        PlayerPrefs.SetInt("user._arenaLevel", 3);
        PlayerPrefs.SetInt("user._dailyBonusId", 8);
        // The writer is taken before the Host exists, so lines written during start-up, such as
        // the single OpenGame hit checked below, are counted.
        StringWriter log = Play.Log();
        Host host = new Host();

        Assert.Equal(11, DataManage.Manage.getTable<ArenaLayoutData>().table.Count);
        Assert.Equal(1, User.Mange.PackageId);
        // The first online package is due more than 25 s after start; GiftPack sees this as a
        // countdown starting "00:00:2" and "Ready" after 30 s more.
        Assert.True(DateTime.Parse(User.Mange.PackageTime) > DateTime.Now.AddSeconds(25));
        Assert.Equal(1, log.Count("GA hit: category=OpenGame"));
        Assert.NotEmpty(PlayerPrefs.GetString("user.loginTime"));
        Assert.Equal(GameState.InHall, host.Scene.Game.CurrentGameState);
        Assert.Equal("12", host.Text("Hall/HallUI/StageScore"));
        Assert.Equal("34", host.Text("Hall/HallUI/EndlessScore"));
        Assert.Equal("56", host.Text("Gem/GemText"));
        // Resources.Load names a placeholder asset after its path, so the texture name is the
        // Resources path that arena level 3 led to.
        Assert.Equal("BgTexture/texture_3", host.Scene.Camera.Find("Background").GetComponent<MeshRenderer>().material.GetTexture("_MainTex").name);
    }

    [Fact]
    public void Daily_login_bonus() => Isolated.Run(DailyBonus);

    /// <summary>
    /// With a new prefs file nothing is seeded, so start-up opens the daily bonus panel in place of
    /// the hall UI.
    /// </summary>
    static void DailyBonus()
    {
        Host host = new Host();
        Assert.True(host.Shown("Hall/DailyBonus"));
        Assert.False(host.Shown("Hall/HallUI"));
        // Execute returns the host's reply as text, and a reply starting "no button" marks a click
        // the host refused; Day2 can't be claimed before Day1.
        Assert.StartsWith("no button", host.Execute("click Day2/Receive"));

        host.Do("click Day1/Receive");
        // A Day1 claim is worth 20 gems; the other tests' gem counts start from this 20 after
        // ClaimDailyBonus.
        Assert.Equal(20, User.Mange.Gem);
        Assert.Equal("x20", host.Text("ShowGift/Award"));
        Assert.Equal(2, PlayerPrefs.GetInt("user._dailyBonusId"));
        // The countdown to the next claim starts just under 24 hours; only the prefix is compared,
        // which allows for the few seconds of engine time spent so far.
        Assert.StartsWith("23:59:5", host.Text("Hall/DailyBonus/RemainingTime"));
        Assert.True(host.Shown("Hall/DailyBonus/Day1/Received"));
        // Day2 is still refused after the claim, so a second claim can't be made on the same day.
        Assert.StartsWith("no button", host.Execute("click Day2/Receive"));

        host.Do("click ShowGift/Close", "click Ok");
        Assert.False(host.Shown("Hall/DailyBonus"));
        Assert.True(host.Shown("Hall/HallUI"));
    }

    [Fact]
    public void Stage_mode_run() => Isolated.Run(StageRun);

    static void StageRun()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        GameManage game = host.Scene.Game;
        host.Do("click StageMode", "wait 1");
        Assert.Equal(GameState.InGame, game.CurrentGameState);
        // A stage starts with buildings 1 to 5 and a target of 6.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, game.surviveBuildingDic.Keys.OrderBy(k => k));
        Assert.Equal(6, game.ToPoint);
        Material obstacle = BaseManage<TerraceMaterialManage>.Manage.getMaterial(TerraceType.Obstacle);
        Assert.Equal(new Color(224 / 255f, 72 / 255f, 72 / 255f), obstacle.GetColor("_Color"));

        Building first = game.surviveBuildingDic[1];
        // The first tiers use parameter rows 1 and 2, each with one platform of type 1, an obstacle.
        Assert.Single(Host.Platforms(first), p => p.terraceType == TerraceType.Obstacle);
        // One pass scores 1, the bar reads 2/6, compared to three decimals as 0.333, and the tower
        // recycles: building 6 is added while building 1 is removed and switched off.
        host.Do("pass", "wait 0.1");
        Assert.Equal(1, game.PlayScore);
        Assert.Equal(2 / 6f, host.Scene.Canvas.Find("Battle/Bar").GetComponent<Image>().fillAmount, 3);
        Assert.True(game.surviveBuildingDic.ContainsKey(6));
        Assert.False(game.surviveBuildingDic.ContainsKey(1));
        Assert.False(first.gameObject.activeSelf);

        // Two more passes take the score from 1 to 6, so these passes are worth more than the
        // first.
        host.Do("pass", "pass");
        Assert.Equal(6, game.PlayScore);
        Building fourth = host.BuildingBelow();
        // Landing on a safe platform drops the ball to the next building, 5, and clears the
        // platforms of building 4.
        host.Land(TerraceType.Security);
        Assert.Equal(5, int.Parse(host.BuildingBelow().name));
        Assert.Empty(Host.Platforms(fourth));

        Rigidbody ball = host.Scene.Ball.GetComponent<Rigidbody>();
        // Zeroing the velocity first means the 4.5 measured after landing comes only from the
        // bounce.
        ball.velocity = Vector3.zero;
        host.Land(TerraceType.Security);
        Assert.Equal(4.5f, ball.velocity.y);
        Assert.Equal(GameState.InGame, game.CurrentGameState);

        // An obstacle ends a stage game at once and opens the result panel.
        host.Land(TerraceType.Obstacle);
        Assert.Equal(GameState.GameOver, game.CurrentGameState);
        Assert.True(host.Shown("Battle/Clearing"));
    }

    [Fact]
    public void Level_promotion() => Isolated.Run(Promotion);

    static void Promotion()
    {
        // Start-up rewrites OneDay to today's day count, as FetchConfiguration shows; with these
        // seeds the level's end is expected to show exactly one interstitial.
        PlayerPrefs.SetString("OneDay", "-5");
        PlayerPrefs.SetString("HW_InstallTime", "0");
        StringWriter log = Play.Log();
        Host host = new Host();
        host.ClaimDailyBonus();
        // Five passes and a landing finish level 1; the 3 s wait comes before the stage is
        // entered.
        host.Do("wait 3", "click StageMode", "wait 1", "pass", "pass", "pass", "pass", "pass", "land 0");

        Assert.Equal("Level 1  Pass", host.Text("Battle/Promoted/PromotedText"));
        Assert.Equal(1, log.Count("InterAd facebook_1 show"));
        Assert.Equal(1, log.Count("category=Level action=1 label=True"));
        Assert.Equal(2, PlayerPrefs.GetInt("user._arenaLevel"));
        // Promotion raises the arena level from 1 to 2 and the target from 6 to 8.
        Assert.Equal(8, host.Scene.Game.ToPoint);

        int score = host.Scene.Game.PlayScore;
        host.Do("click Promoted", "wait 1");
        Assert.False(host.Shown("Battle/Promoted"));
        Assert.Equal("level2", host.Text("Battle/Level"));
        host.Do("pass");
        // After promotion, one pass is worth 2 points.
        Assert.Equal(score + 2, host.Scene.Game.PlayScore);
    }

    [Fact]
    public void Endless_mode_run() => Isolated.Run(Endless);

    static void Endless()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        GameManage game = host.Scene.Game;
        Image bar = host.Scene.Canvas.Find("Battle/Bar").GetComponent<Image>();
        host.Do("click EndlessMode", "wait 1", "pass");
        Assert.Equal("energy", host.Text("Battle/Level"));
        // The endless target is 12, and the first pass scores 2 and fills the bar by 1/20.
        Assert.Equal(12, game.ToPoint);
        Assert.Equal(2, game.PlayScore);
        Assert.Equal(1 / 20f, bar.fillAmount, 3);

        // Eighteen more passes, 19 in all, bring the bar to 19/20 = 0.95.
        for (int i = 2; i < 20; i++) host.Do("pass");
        Assert.Equal(0.95f, bar.fillAmount, 3);
        float before = Time.time;
        // The 20th pass takes 0.2 to 0.22 s of engine time, and the bar then drains from 0.95
        // towards 0.5.
        host.Do("pass");
        Assert.InRange(Time.time - before, 0.2f, 0.22f);
        Assert.InRange(bar.fillAmount, 0.5f, 0.95f);

        int score = game.PlayScore;
        // While the bar drains, an obstacle doesn't end the game, and the score grows by 2 × 21 =
        // 42.
        host.Land(TerraceType.Obstacle);
        Assert.Equal(GameState.InGame, game.CurrentGameState);
        Assert.Equal(score + 2 * 21, game.PlayScore);
        host.Do("wait 2");
        // After 2 s the bar is empty, and the tower has been built beyond the target.
        Assert.Equal(0, bar.fillAmount);
        Assert.True(game.surviveBuildingDic.Keys.Max() > game.ToPoint);
    }

    [Fact]
    public void Revive() => Isolated.Run(ReviveOnce);

    static void ReviveOnce()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        // The first game sets a best of 6, and the second game dies after one pass with score 1,
        // so the revive offer shows 6 and 1.
        host.ScoreSixAndDie();
        host.Do("wait 2", "click TaskAward/Back", "click Restart", "wait 1", "pass");
        host.Land(TerraceType.Obstacle);

        Assert.Equal("6", host.Text("Battle/RiseAgain/MaxScore"));
        Assert.Equal("1", host.Text("Battle/RiseAgain/Score"));
        // The ring is near full (0.9 to 1) just after the offer opens.
        Assert.InRange(host.Scene.Canvas.Find("Battle/RiseAgain/Ring").GetComponent<Image>().fillAmount, 0.9f, 1);
        host.Do("click Continue");
        Assert.False(host.Shown("Battle/RiseAgain"));
        Assert.Equal(GameState.InGame, host.Scene.Game.CurrentGameState);
        Assert.Equal(1, User.Mange.RiseAgainCount);
        // Continuing counts one revive, resets the interval count to 0 and returns to the game.
        Assert.Equal(0, User.Mange.GameIntervalNum);

        host.Do("pass");
        Assert.Equal(2, host.Scene.Game.PlayScore);
        // A second death in the same game goes straight to the result panel with no revive offer.
        host.Land(TerraceType.Obstacle);
        Assert.False(host.Shown("Battle/RiseAgain"));
        Assert.True(host.Shown("Battle/Clearing"));
    }

    [Fact]
    public void Game_over_and_result_screen() => Isolated.Run(GameOver);

    static void GameOver()
    {
        StringWriter log = Play.Log();
        Host host = new Host();
        host.ClaimDailyBonus();
        host.ScoreSixAndDie();

        Assert.Equal("6", host.Text("Battle/Clearing/Score"));
        Assert.Equal("6", host.Text("Battle/Clearing/Best"));
        // 21 gems: 20 from the daily bonus and 1 from the game; the challenge reward isn't added
        // until its panel is closed.
        Assert.Equal(21, User.Mange.Gem);
        Assert.Equal(1, PlayerPrefs.GetInt("user.GameNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("user.GameNum_Level"));
        Assert.Equal(6, PlayerPrefs.GetInt("user.StageMaxScore"));
        Assert.Equal(1, log.Count("category=PlayerCount action=Level mode label=1"));

        // The skin and settings screens opened from the result panel each return to it through
        // their Back buttons.
        host.Do("wait 2", "click TaskAward/Back", "click Clearing/Skin");
        Assert.True(host.Shown("Store"));
        host.Do("click Store/Back", "click Clearing/Settings");
        Assert.True(host.Shown("Settings"));
        host.Do("click Settings/Back");
        Assert.True(host.Shown("Battle/Clearing"));

        host.Do("click Restart", "wait 1");
        // Restart keeps the mode of the game just played.
        Assert.Equal(ArenaType.StageMode, host.Scene.Game.CurrentArenaType);
        Assert.Equal(GameState.InGame, host.Scene.Game.CurrentGameState);
        host.Land(TerraceType.Obstacle);
        // Declining the revive and choosing Home goes back to the hall.
        host.Do("click RiseAgain/Back", "click Home");
        Assert.Equal(GameState.InHall, host.Scene.Game.CurrentGameState);
        Assert.True(host.Shown("Hall/HallUI"));
    }

    [Fact]
    public void Challenges() => Isolated.Run(Challenge);

    static void Challenge()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        host.ScoreSixAndDie();
        // Challenge 1, playing one game, is complete after the first game, at 1/1.
        Assert.Equal("challenge 1/7", host.Text("Battle/Clearing/Task/Challenge"));
        Assert.Equal("1/1", host.Text("Battle/Clearing/Task/TaskValue"));
        Assert.Equal("Play a game", host.Text("Battle/Clearing/Task/TaskDescribe"));

        host.Do("wait 2");
        Assert.Equal("x10", host.Text("TaskAward/Award"));
        // While the award panel shows x10 the gems stay at 21; closing it adds the 10 to make 31
        // and moves on to challenge 2 at 0/20.
        Assert.Equal(21, User.Mange.Gem);
        host.Do("click TaskAward/Back");
        Assert.Equal(31, User.Mange.Gem);
        Assert.Equal(2, User.Mange.TaskId);
        Assert.Equal("challenge 2/7", host.Text("Battle/Clearing/Task/Challenge"));
        Assert.Equal("0/20", host.Text("Battle/Clearing/Task/TaskValue"));
    }

    [Fact]
    public void Online_gift_pack() => Isolated.Run(GiftPack);

    static void GiftPack()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        host.ScoreSixAndDie();
        host.Do("wait 2", "click TaskAward/Back");
        Assert.StartsWith("00:00:2", host.Text("Battle/Clearing/Gift/PackageTime"));
        // The gift can't be claimed while its countdown runs.
        Assert.StartsWith("no button", host.Execute("click GiftIcon"));

        host.Do("wait 30");
        Assert.Equal("Ready", host.Text("Battle/Clearing/Gift/PackageTime"));
        int gems = User.Mange.Gem;
        host.Do("click GiftIcon");
        int award = User.Mange.Gem - gems;
        // A claim gives 10 to 20 gems and moves the package id from 1 to 2.
        Assert.InRange(award, 10, 20);
        Assert.Equal("x" + award, host.Text("OnlineGift/Award"));
        Assert.Equal(2, User.Mange.PackageId);

        host.Do("click OneMore");
        // OneMore adds the same award a second time, so the total gain is 2 × award.
        Assert.Equal(gems + 2 * award, User.Mange.Gem);
        Assert.Equal("x" + award, host.Text("ShowGift/Award"));

        // The next package is ready after another 30 s; after it is opened and closed the id is 3
        // and the gift slot is hidden.
        host.Do("click ShowGift/Close", "wait 30", "click GiftIcon", "click OnlineGift/Close");
        Assert.Equal(3, User.Mange.PackageId);
        Assert.False(host.Shown("Battle/Clearing/Gift"));
    }

    [Fact]
    public void Skin_store() => Isolated.Run(Store);

    static void Store()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        // 130 added to the 20 from the daily bonus makes 150, so buying the 100-gem skin leaves
        // 50.
        User.Mange.changeGem(130);
        host.Do("click Hall/HallUI/Skin");
        Transform content = host.Scene.Canvas.Find("Store/Content");
        Assert.Equal(4, content.childCount);
        Assert.Equal("100", host.Text("Store/Content/Item(Clone)/NotUnlock/Image/Text"));

        host.Do("click Item(Clone)#1/NotUnlock");
        Assert.Equal(50, User.Mange.Gem);
        Assert.Equal(new[] { 3001, 3002 }, User.Mange.UserSkinArray);
        Assert.Equal(3002, PlayerPrefs.GetInt("user._useSkin"));
        Assert.Equal("Ball/Sprite/Ball_3002", host.Scene.Canvas.Find("SkinUnlock/Icon").GetComponent<Image>().sprite.name);
        Assert.True(host.Scene.Ball.transform.Find("Model/Ball_3002(Clone)").gameObject.activeSelf);

        host.Do("click SkinUnlock/Back");
        Assert.True(host.Shown("Store"));
        Toggle white = content.GetChild(0).Find("Unlock/BallTg").GetComponent<Toggle>();
        Toggle orange = content.GetChild(1).Find("Unlock/BallTg").GetComponent<Toggle>();
        Assert.False(white.isOn);
        Assert.True(orange.isOn);
        // The third item's button is invoked directly; with 50 gems, less than its price, the
        // store plays failedAnimation and the gems don't change.
        content.GetChild(2).Find("NotUnlock").GetComponent<Button>().onClick.Invoke();
        Assert.True(host.Scene.Canvas.Find("Store").GetComponent<Animation>().IsPlaying("failedAnimation"));
        Assert.Equal(50, User.Mange.Gem);

        // The Toggle setter turns the other toggles of a group off and keeps the last one that is
        // on switched on, so the white toggle ends on and the orange one off after both clicks.
        host.Do("click Item/Unlock/BallTg", "click Item/Unlock/BallTg");
        Assert.True(white.isOn);
        Assert.False(orange.isOn);
        Assert.Equal(3001, User.Mange.UseSkin);
        Assert.True(host.Scene.Ball.transform.Find("Model/Ball_3001(Clone)").gameObject.activeSelf);
        Assert.False(host.Scene.Ball.transform.Find("Model/Ball_3002(Clone)").gameObject.activeSelf);

        host.Do("click Store/Back", "wait 3", "click Hall/HallUI/Skin", "click Store/Video");
        // After the 3 s wait the store's video pays 50 gems, taking 50 to 100.
        Assert.Equal(100, User.Mange.Gem);
        Assert.Equal("x50", host.Text("ShowGift/Award"));
    }

    [Fact]
    public void Settings()
    {
        // Both runs share one prefs file, so the second game starts from what the first one saved.
        string prefs = Isolated.NewPrefs();
        Isolated.Run(TurnSoundOff, prefs);
        Isolated.Run(SoundStaysOff, prefs);
    }

    static void TurnSoundOff()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        host.Do("click Hall/HallUI/Settings");
        Assert.True(host.Shown("Settings/SoundOn"));
        AudioSource audio = SoundManager.Manage.GetComponent<AudioSource>();
        Assert.Equal("Sound/Button", audio.clip.name);

        host.Do("click SoundOn");
        Assert.True(host.Shown("Settings/SoundOff"));
        // Clearing the clip before Back shows that no button sound is played once sound is off.
        audio.clip = null;
        host.Do("click Settings/Back");
        Assert.Null(audio.clip);
        Assert.True(host.Shown("Hall/HallUI"));
    }

    static void SoundStaysOff()
    {
        Host host = new Host();
        // No daily bonus claim is needed here: the first run already advanced the bonus id in the
        // shared prefs, so the hall opens directly.
        host.Do("click Hall/HallUI/Settings");
        Assert.True(host.Shown("Settings/SoundOff"));
        // The off state is read back from prefs as 1, and the sound manager then has no
        // AudioSource.
        Assert.Equal(1, SoundManager.Manage.SavePlayState);
        Assert.Null(SoundManager.Manage.GetComponent<AudioSource>());
    }

    [Fact]
    public void Turning_the_tower() => Isolated.Run(Turning);

    static void Turning()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        host.Do("drag 1");
        // A drag in the hall doesn't turn the tower.
        Assert.Equal(0, host.Scene.AllBuilding.eulerAngles.y, 3);

        host.Do("click StageMode", "wait 1", "drag 1");
        // In a game the same drag turns it to -20.4°, read as 339.6, and it keeps that angle a
        // second later.
        Assert.Equal(360 - 20.4f, host.Scene.AllBuilding.eulerAngles.y, 1);
        host.Do("wait 1");
        Assert.Equal(360 - 20.4f, host.Scene.AllBuilding.eulerAngles.y, 1);
    }

    [Fact]
    public void Camera_and_effects() => Isolated.Run(CameraAndEffects);

    static void CameraAndEffects()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        host.Do("click StageMode", "wait 1", "pass");
        Transform camera = host.Scene.Camera, ball = host.Scene.Ball.transform;
        // After a pass the camera sits 0.5 above the ball, and the +1 popup has already been
        // placed at (0, 350) and hidden.
        Assert.Equal(ball.position.y + 0.5f, camera.position.y, 3);
        Assert.Equal(-1.1f, GameObject.Find("BackBone").transform.position.y, 3);
        Transform affie = host.Scene.Canvas.Find("Affie/AffieTemplate(Clone)");
        Assert.False(affie.gameObject.activeSelf);
        Assert.Equal(new Vector2(0, 350), ((RectTransform)affie).anchoredPosition);
        Assert.Equal("+1", affie.GetChild(0).GetComponent<Text>().text);

        float cameraY = camera.position.y;
        // The camera doesn't follow the ball when it is moved up and a frame is run.
        ball.position += Vector3.up;
        Engine.Frame();
        Assert.Equal(cameraY, camera.position.y);
        host.Land(TerraceType.Security);
        GameObject impact = GameObject.Find("Effect_1(Clone)");
        // The impact effect appears 0.4 below the ball.
        Assert.Equal(ball.position.y - 0.4f, impact.transform.position.y, 3);

        host.Do("pass", "pass", "pass");
        Assert.True(camera.Find("Acceleration").gameObject.activeSelf);
        // After three more passes the acceleration effect is on, the background particles run at
        // speed 10, and BackBone moves from -1.1 to -4.4.
        Assert.Equal(10, camera.Find("BgParticle").GetComponent<ParticleSystem>().main.simulationSpeed);
        Assert.Equal(-4.4f, GameObject.Find("BackBone").transform.position.y, 3);

        host.Land(TerraceType.Security);
        host.Land(TerraceType.Security);
        host.Do("click Battle/Promoted", "wait 1");
        // Promotion puts BackBone back at 0.
        Assert.Equal(0, GameObject.Find("BackBone").transform.position.y, 3);
    }

    [Fact]
    public void Progress_kept()
    {
        string prefs = Isolated.NewPrefs();
        Isolated.Run(PlayOneGame, prefs);
        Isolated.Run(SameProfile, prefs);
    }

    static void PlayOneGame()
    {
        Host host = new Host();
        host.ClaimDailyBonus();
        host.ScoreSixAndDie();
        host.Do("wait 2", "click TaskAward/Back");
        // Skin 3003 is added directly so the second run can check that the skin list was saved.
        User.Mange.addSkin(3003);
    }

    static void SameProfile()
    {
        Host host = new Host();
        // 31 gems = 20 from the daily bonus + 1 from the game + 10 from the challenge; the package
        // id is still 1 because no gift was claimed.
        Assert.Equal(31, User.Mange.Gem);
        Assert.Equal(6, User.Mange.StageMaxScore);
        Assert.Equal(1, User.Mange.GameNum);
        Assert.Equal(2, User.Mange.DailyBonusId);
        Assert.Equal(2, User.Mange.TaskId);
        Assert.Equal(new[] { 3001, 3003 }, User.Mange.UserSkinArray);
        Assert.Equal(1, User.Mange.PackageId);
        Assert.Equal("6", host.Text("Hall/HallUI/StageScore"));
        Assert.Equal("31", host.Text("Gem/GemText"));
    }

    [Fact]
    public void Remote_ad_configuration()
    {
        string prefs = Isolated.NewPrefs();
        Isolated.Run(FetchConfiguration, prefs);
        Isolated.Run(CountryKept, prefs);
    }

    static void FetchConfiguration()
    {
        string list = "{\"int\": [{\"name\": \"fb2\", \"val\": \"f2\"}, {\"name\": \"am3\", \"val\": \"a3\"}], \"rew\": [{\"name\": \"vu\", \"val\": \"v\"}], \"nat\": [],"
            + " \"conf\": {\"noadtime\": 60, \"noadday\": 1, \"interadsinteral\": 45, \"interadscount\": 4, \"gift_time\": 90}}";
        StringWriter log = Play.Log();
        // The Host is made inside the using block, so the country and list requests reach this
        // server while it is running; the list request carries the country just received.
        using (ConfigServer server = new ConfigServer("{\"country_code\": \"DE\"}", list))
        {
            new Host();
            Assert.Equal(new[] { "http://config.example/advertise/getcountry", "http://config.example/advertise/advlist?appid=63&country=DE" }, server.Requests);
        }
        Assert.Equal("DE", PlayerPrefs.GetString("Hw_UserCountryCode"));
        // Short network names from the list come back under the keys shown, and the conf fields
        // appear on ServerConfig in the asserted order.
        Assert.Equal(new[] { "facebook_2:f2", "admob_3:a3" }, ServerConfig.GetInterAdConfig().Select(p => p.Key + ":" + p.Value));
        Assert.Equal(new[] { "vungle:v" }, ServerConfig.GetRewardvideoAdConfig().Select(p => p.Key + ":" + p.Value));
        Assert.Equal((60, 1, 45, 4, 90), (ServerConfig.NewUserNoAdTime, ServerConfig.NewUserNoAdDay, ServerConfig.InterAdsInteral, ServerConfig.Interadscount, ServerConfig.Gift_Time));
        Assert.Equal(1, log.Count("InterAd facebook_2 one is loading"));
        // OneDay holds the number of days since DateTime.MinValue.
        Assert.Equal((DateTime.Now - DateTime.MinValue).Days.ToString(), PlayerPrefs.GetString("OneDay"));
        // This value is set for the second run, which checks that start-up doesn't overwrite it.
        PlayerPrefs.SetString("HW_InstallTime", "123");
    }

    static void CountryKept()
    {
        using (ConfigServer server = new ConfigServer("{\"country_code\": \"FR\"}", "{}"))
        {
            new Host();
            // With DE already stored, the second start skips the country request and asks for the
            // list with DE, not the server's FR.
            Assert.Equal(new[] { "http://config.example/advertise/advlist?appid=63&country=DE" }, server.Requests);
        }
        Assert.Equal("123", PlayerPrefs.GetString("HW_InstallTime"));
    }

    [Theory]
    [InlineData("fb1", "InterAd facebook_1")]
    [InlineData("fb2", "InterAd facebook_2")]
    [InlineData("fb3", "InterAd facebook_3")]
    [InlineData("am1", "InterAd admob_1")]
    [InlineData("am2", "InterAd admob_2")]
    [InlineData("am3", "InterAd admob_3")]
    [InlineData("al", "Applovin inter")]
    public void Ad_cycles_show_each_interstitial(string network, string tag) => Isolated.Run(Interstitial, network + "|" + tag);

    static void Interstitial(string networkAndTag)
    {
        string[] parts = networkAndTag.Split('|');
        StringWriter log = Play.Log();
        using (new ConfigServer("{\"country_code\": \"US\"}", AllNetworks.Replace("\"fb1\", \"val\": \"f1\"", "\"" + parts[0] + "\", \"val\": \"i\"")))
        {
            new Host();
        }
        // The show is made after the server is closed, using the list fetched during start-up.
        AdMgr.Instance.ShowInterAd();
        Engine.Run(1);
        Assert.Equal(1, log.Count(parts[1] + " show"));
        // Each network is expected to log one show line and one close line; the al entry logs a
        // different close line.
        Assert.Equal(1, log.Count(parts[0] == "al" ? "Applovin HIDDENINTER" : parts[1] + " closed"));
    }

    [Theory]
    [InlineData("fb1")]
    [InlineData("am1")]
    [InlineData("al")]
    [InlineData("vu")]
    [InlineData("un")]
    public void Ad_cycles_reward_each_video(string network) => Isolated.Run(RewardVideo, network);

    static void RewardVideo(string network)
    {
        // mobvista has no wrapper, so the cycle steps past it to the network, whose SDK has started
        // by then.
        string list = "{\"name\": \"mv\", \"val\": \"m\"}, {\"name\": \"" + network + "\", \"val\": \"r\"}";
        // The reward entry is replaced by two entries, mv and the network under test.
        using (new ConfigServer("{\"country_code\": \"US\"}", AllNetworks.Replace("{\"name\": \"fb1\", \"val\": \"r1\"}", list)))
        {
            new Host();
        }
        // Running the engine first gives the reward video time to load before it is shown.
        Engine.Run(6);
        Assert.True(AdMgr.Instance.IsRewardVideoAdLoaded);
        int rewarded = 0, failed = 0;
        AdMgr.Instance.ShowRewardVideoAd(result =>
        {
            if (result) rewarded++;
            else failed++;
        });
        Engine.Run(1);
        // The callback is expected to run once, with true.
        Assert.Equal((1, 0), (rewarded, failed));
    }

    [Fact]
    public void Analytics_and_SDK_starts() => Isolated.Run(Analytics);

    static void Analytics()
    {
        StringWriter log = Play.Log();
        new Host();
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Equal(1, log.Count("FB: app activated"));
        Assert.Equal(1, log.Count("Tenjin: connected with key YOUR_TENJIN_API_KEY"));
        Assert.Equal(1, log.Count("Bugly: started for YOUR_BUGLY_APP_ID"));

        GA_Ctrl.click_Skin();
        GA_Ctrl.EnterGame();
        // The trailing newline makes the count match only whole lines, so a line with a longer
        // label would not be counted.
        Assert.Equal(1, log.Count("GA hit: category=HomeScreen action=Click label=Shop\n"));
        Assert.Equal(1, log.Count("GA hit: category=EnterGame action= label=\n"));
    }

    [Fact]
    public void In_app_purchase()
    {
        // This test runs in the test's own context without Isolated.Run. Assert.False fails on
        // null, so the callback must already have run with false by the time BuyProduct returns.
        bool? paid = null;
        ZALNERIO.IAPCtrl.BuyProduct("gems_100", result => paid = result);
        Assert.False(paid);
    }
}
