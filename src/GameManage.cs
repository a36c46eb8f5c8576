/*
 * Runs a play session from hall to result, using events and a state property whose setter carries
 * out each transition. Choosing an arena type loads that arena's layout rows into a dictionary of
 * building templates keyed by tier, 1..N. The first five buildings are spawned when the ball's
 * free fall ends. Each building removed after being passed raises the current tier and can spawn
 * the next one. Passing obstacles adds score, a death may offer one revive after a rewarded video,
 * and the GameOver state settles records, gems, analytics, an interstitial ad and saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManage : SingleClass<GameManage>
{
    [SerializeField, Tooltip("旋转管理器")]
    private RotateManage rotateManage;
    [SerializeField, Tooltip("小球管理器")]
    private BallManage ballManage;
    [SerializeField, Tooltip("相机管理器")]
    private CameraManage cameraManage;
    [SerializeField, Tooltip("战斗界面管理器")]
    private BattleUIManage battleUIManage;
    [SerializeField, Tooltip("大厅界面管理器")]
    private HallUIManage hallUIManage;
    [SerializeField, Tooltip("积分公告管理器")]
    private AffieManage affieManage;
    [SerializeField, Tooltip("皮肤解锁管理器")]
    private SkinUnlockUI unlockManage;
    [SerializeField, Tooltip("钻石UI")]
    private GemUI gemUI;
    [SerializeField, Tooltip("背景管理器")]
    private BackBoneManage backBoneManage;

    [Space(20), SerializeField, Tooltip("所有建筑父物体")]
    private Transform AllBuilding;
    [SerializeField, Tooltip("平台墓地")]
    private Transform _terraceCemetery;

    /// <summary>
    /// setArenaLeve rebuilds the template dictionary only when the id differs from this value; it
    /// starts at 0.
    /// </summary>
    private int lastArenaLeve;        // 记录上一个竞技场难度
    /// <summary>
    /// Multiplier for each pass: the arena level in stage mode, or the table's fraction in endless
    /// mode.
    /// </summary>
    private int fraction;             // 竞技场计分标准
    [HideInInspector]
    public int CurrentTier = 1;       // 当前所在层
    /// <summary>
    /// Number of buildings spawned this run, which is also the tier key of the newest one.
    /// </summary>
    private int CheckPointTier;       // 测试关卡生成层
    /// <summary>
    /// The building the ball died on, set only when a revive is offered.
    /// </summary>
    private Building currentBuilding; // 记录建筑物
    private int _playScore;
    public Transform terraceCemetery { get { return _terraceCemetery; } }
    [HideInInspector]
    public float ballFallingPosY;  // 球自由落体停止坐标
    /// <summary>
    /// 关卡砖块数据
    /// </summary>
    Dictionary<int, CheckPointData> checkPointDic; // 已经初始化存储器
    /// <summary>
    /// Live buildings by tier. Created lazily by clearingSurvive, so the InHall transition in Start
    /// must happen before any building is spawned.
    /// </summary>
    public Dictionary<int, Building> surviveBuildingDic;
    /// <summary>
    /// The number of tiers in the current arena, counting repeats.
    /// </summary>
    public int ToPoint { get { return checkPointDic.Count; } }
    public int PlayScore
    {
        get
        {
            return _playScore;
        }
        set
        {
            // Every change, including the reset to 0 after a result, is broadcast as
            // PlayScoreChange.
            _playScore = value;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayScoreChange, PlayScore);
        }
    }
    public ArenaType CurrentArenaType
    {
        get
        {
            return _currentArenaType;
        }
        // Must be set before entering an arena, because it loads the template dictionary. Endless
        // mode passes the table count, one past the last id that stage mode may use.
        set
        {
            _currentArenaType = value;
            switch (value)
            {
                case ArenaType.EndlessMode:
                    setArenaLeve(DataManage.Manage.getTable<ArenaLayoutData>().table.Count);
                    break;
                case ArenaType.StageMode:
                    setArenaLeve(User.Mange.ArenaLevel);
                    break;
            }
        }
    }
    private ArenaType _currentArenaType;
    public GameState CurrentGameState
    {
        get
        {
            return _currentGameState;
        }
        set
        {
            // The transition's side effects run before the field is updated, so code they call
            // still sees the previous state.
            switch (value)
            {
                case GameState.InHall:
                    clearingSurvive();
                    this.battleUIManage.gameObject.SetActive(false);
                    hallUIManage.init();
                    ballManage.onHall();
                    cameraManage.onHall();
                    break;
                case GameState.InGame:
                    this.battleUIManage.showMask(false);
                    this.hallUIManage.gameObject.SetActive(false);
                    // The building root's rotation is reset so that a new run starts unrotated.
                    AllBuilding.localEulerAngles = Vector3.zero;
                    ballManage.init();
                    backBoneManage.init();
                    rotateManage.setRotateState(true);
                    break;
                case GameState.Stop:
                    rotateManage.setRotateState(false);
                    this.battleUIManage.showMask(true);
                    break;
                case GameState.GameOver:
                    onClearing();
                    break;
                default:
                    break;
            }
            _currentGameState = value;
        }
    }
    private GameState _currentGameState;

    public bool IsRewardVideoAdLoaded
    {
        get
        {
            if (AdMgr.Instance == null)
            {
                return false;
            }
            return AdMgr.Instance.IsRewardVideoAdLoaded;
        }
    }

    /// <summary>
    /// Allows only one revive per run; ArenaInit resets it.
    /// </summary>
    private bool isAlreadyRiseAgain;
    private float enterArenaTime;
    private float firstStarGame;

    private void Start()
    {
        // Listeners are registered before the first state change below, so that events raised
        // during the InHall setup are handled.
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameArenaBePromoted, onArenaBePromoted);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameContinue, gameToContinue);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameClearing, gameOver);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ReturnToTheHall, (obj) =>
        {
            CurrentGameState = GameState.InHall;
        });
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayFreeFallEnd, onPlayFreeFallEnd);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayGemChange, onGemChange);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayDie, onPlayerDie);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayStateChange, (obj) =>
        {
            bool state = (bool)obj;
            if (state)
            {
                StartCoroutine(setingGameTime());
            }
        });
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.CreateCheckPoint, createCheckPoint);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateScore);

        BaseManage<EventManage>.Manage.AddEventListener(EventKey.UnlockTheSkin, onUnlockTheSkin);

        // Tables are loaded before anything below reads them.
        DataManage.Manage.initForeverTable();

        // Raised once after its listener exists, so the gem display starts with the stored value.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayGemChange, User.Mange.Gem);

        checkPointDic = new Dictionary<int, CheckPointData>();

        #region 初始数据设置
        //存储数据 判断是否存储过在线礼包
        if (string.IsNullOrEmpty(User.Mange.PackageTime))
        {
            // An empty package time marks the first launch: the timer of gift pack 1 is started
            // and OpenGame is logged once.
            PackageData packData = DataManage.Manage.getTable<PackageData>().getData(1);
            User.Mange.setPackageTime(packData.waitTime);
            #region GA打点
            GA_Ctrl.OpenGame();
            #endregion
        }
        User.Mange.checkLoginDay();
        #endregion

        firstStarGame = Time.realtimeSinceStartup;

        CurrentGameState = GameState.InHall;

        AdMgr.Instance.RegisterAdChangeCall(onRewardVideoAdStatusChange);
    }
    /// <summary>
    /// 设置竞技场等级
    /// </summary>
    /// <param name="arenaTempId"></param>
    private void setArenaLeve(int arenaTempId)
    {
        //如果当前模式是主线模式 而输入的等级大于了最大关卡 就按最大关卡计算
        if (CurrentArenaType.Equals(ArenaType.StageMode))
        {
            // With 11 layout rows, stage ids are kept in 1..10, while endless mode keeps 11.
            arenaTempId = Mathf.Clamp(arenaTempId, 1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count -1);
        }
        if (lastArenaLeve != arenaTempId)
        {
            lastArenaLeve = arenaTempId;
            ArenaLayoutData arenaLayoutData = DataManage.Manage.getTable<ArenaLayoutData>().getData(lastArenaLeve);
            // In stage mode the multiplier is read from User.Mange.ArenaLevel, not from
            // arenaTempId, so it stays unclamped.
            fraction = CurrentArenaType.Equals(ArenaType.StageMode) ? User.Mange.ArenaLevel : arenaLayoutData.fraction;
            checkPointDic.Clear();
            // Template rows are appended in table order, and each one is repeated by
            // saveArenaData.
            for (int i = 0; i < arenaLayoutData.parameterArray.Length; i++)
            {
                CheckPointData checkPointData = DataManage.Manage.getTable<CheckPointData>().getData(arenaLayoutData.parameterArray[i]);
                saveArenaData(checkPointData);
            }
        }
    }
    /// <summary>
    /// 设置竞技场显示颜色
    /// </summary>
    private void setArenaColor()
    {
        int idInt = lastArenaLeve;
        if (CurrentArenaType.Equals(ArenaType.EndlessMode))
        {
            // Endless runs draw the look of a random row from 1..Count-1, because the integer
            // Random.Range excludes its upper bound.
            idInt = UnityEngine.Random.Range(1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count);
        }
        ArenaLayoutData arenaLayoutData = DataManage.Manage.getTable<ArenaLayoutData>().getData(idInt);
        cameraManage.setBgTexture(arenaLayoutData.background);
        ItemData skinData = DataManage.Manage.getTable<ItemData>().getData(User.Mange.UseSkin - 3000);
        BaseManage<TerraceMaterialManage>.Manage.setMatericalColor(arenaLayoutData.obstacleColor, arenaLayoutData.obstacleHDR, arenaLayoutData.securityHDR, skinData.color);
    }

    /// <summary>
    /// Adds data under the next key, then calls itself until the total count reaches
    /// data.distribution. From an empty dictionary with distribution 3, it adds keys 1, 2 and 3.
    /// Because the test uses the total count, a row whose distribution is below the current count
    /// is added only once.
    /// </summary>
    private void saveArenaData(CheckPointData data)
    {
        int intNum = checkPointDic.Count + 1;
        checkPointDic.Add(intNum, data);

        if (intNum < data.distribution)
        {
            saveArenaData(data);
        }
    }

    private void ArenaInit(object obj)
    {
        // Buildings left from the last run are removed before the arena is styled and the ball
        // starts to fall; tiers restart at 0.
        clearingSurvive();
        setArenaColor();
        CheckPointTier = 0;
        CurrentTier = 0;
        enterArenaTime = Time.realtimeSinceStartup;
        isAlreadyRiseAgain = false;
        gemUI.gameObject.SetActive(false);
        battleUIManage.init();
        ballManage.doFreeFall();
        // GameNum is still 0 during the first run, because onClearing increments it only at the
        // end.
        if (User.Mange.GameNum == 0)
        {
            GA_Ctrl.PlayFirstHomeScreen(Time.realtimeSinceStartup - firstStarGame);
            GA_Ctrl.EnterGame();
        }
    }

    private void onPlayFreeFallEnd(object obj)
    {
        // The height where the fall stopped is recorded before the first five buildings are
        // spawned as tiers 1 to 5.
        ballFallingPosY = ballManage.transform.position.y;

        for (int i = 0; i < 5; i++)
        {
            createCheckPoint(null);
        }

        CurrentGameState = GameState.InGame;
    }
    /// <summary>
    /// 生成检查点
    /// </summary>
    /// <param name="obj"></param>
    private void createCheckPoint(object obj)
    {
        CheckPointTier++;
        if (CurrentArenaType.Equals(ArenaType.StageMode))
        {
            // Stage mode stops spawning after the last template, and only the final tier is
            // flagged as the point tier.
            if(CheckPointTier <= checkPointDic.Count){
                createBuilding(CheckPointTier, CheckPointTier, CheckPointTier == checkPointDic.Count);
            }
        }
        else
        {
            int intNum = CheckPointTier;
            if (intNum > checkPointDic.Count)
            {
                // Past the end of the templates, endless mode reuses one of the last five. With 10
                // templates, it picks a key from 6 to 10.
                intNum = UnityEngine.Random.Range(checkPointDic.Count - 4, checkPointDic.Count + 1);
            }
            createBuilding(intNum, CheckPointTier,false);
        }
    }
    /// <summary>生成建筑物</summary>
    private void createBuilding(int checkPointDicKey, int tier, bool isPointTier = false)
    {
        Building building = BaseManage<BuildingManage>.Manage.createBuilding();
        building.transform.SetParent(AllBuilding, false);
        building.initBuilding(checkPointDic[checkPointDicKey], tier, isPointTier);
        // 添加到记录器
        surviveBuildingDic.Add(tier, building);
    }
    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="obj"></param>
    private void upDateScore(object obj)
    {
        // The payload is the number of obstacles passed at once. Passing 3 with fraction 2 adds 6
        // points; a payload of 0 or less changes nothing.
        int intNum = (int)obj;
        if (intNum > 0)
        {
            User.Mange.ThroughObstacles++;
            if (User.Mange.SinglePassMaxNum < intNum)
            {
                User.Mange.SinglePassMaxNum = intNum;// 单局内最大通过量 
            }
            int score = intNum * fraction;
            PlayScore += score;
            affieManage.showAffie(score, intNum);
        }
    }

    public void doGameStop()
    {
        CurrentGameState = GameState.Stop;
    }
    /// <summary>
    /// 游戏过程中玩家死亡
    /// </summary>
    /// <param name="obj"></param>
    private void onPlayerDie(object obj)
    {
        // Gameplay stops first, then the game either ends or offers a revive.
        CurrentGameState = GameState.Stop;
        if (isAlreadyRiseAgain)
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
        }
        else
        {
            // 分数低于历史最高的75%
            int record = CurrentArenaType.Equals(ArenaType.StageMode) ? User.Mange.StageMaxScore : User.Mange.EndlessScore;
            // With a record of 1000, a score of 700 is below 750 and qualifies for a revive; 800
            // does not, unless 5 or more games have passed since the last revive.
            bool isScore = PlayScore < record * 0.75f;
            // 间隔局数不少于5或分数低于标准
            if ((User.Mange.GameIntervalNum >= 5) || isScore)
            {
                GA_Ctrl.Fuhuo_VideoLoaded(IsRewardVideoAdLoaded);
                if (IsRewardVideoAdLoaded)
                {
                    // The building is stored only when a revive is offered, and gameToContinue
                    // rebuilds it.
                    currentBuilding = (Building)obj;
                    battleUIManage.doRiseAgain();
                }
                else
                {
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
                }
            }
            else
            {
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
            }
        }
    }
    /// <summary>
    /// 游戏过程中玩家死亡后选择继续游戏
    /// </summary>
    /// <param name="obj"></param>
    private void gameToContinue(object obj)
    {
        if (currentBuilding != null)
        {
            // The death building is cleared and rebuilt from template 1 as the next tier, and the
            // ball is placed at x 0.6 at its height.
            currentBuilding.clearingTerrace();
            bool isPointTier = CurrentArenaType.Equals(ArenaType.StageMode) ? (CurrentTier + 1 == checkPointDic.Count) : false;
            currentBuilding.initBuilding(checkPointDic[1], CurrentTier + 1, isPointTier);
        }

        ballManage.transform.position = new Vector3(0.6f, currentBuilding.transform.position.y, 0);
        CurrentGameState = GameState.InGame;
        User.Mange.RiseAgainCount++;// 复活次数
        // Resetting this counter means the next revive needs either 5 more finished games or a low
        // score.
        User.Mange.GameIntervalNum = 0; // 看广告间隔局数
        isAlreadyRiseAgain = true;
    }
    /// <summary>
    /// 玩家主动结束游戏
    /// </summary>
    /// <param name="obj"></param>
    private void gameOver(object obj)
    {
        CurrentGameState = GameState.GameOver;
    }
    /// <summary>
    /// 游戏结束后清算
    /// </summary>
    private void onClearing()
    {
        // Counts the game, updates the mode's record and counters, and grants gems before the
        // result screen. PlayScore is reset only after analytics have read it.
        User.Mange.GameNum++;// 玩家一共玩游戏的局数
        User.Mange.GameIntervalNum++;//完成游戏局数

        bool isRecord = false;// 是否破纪录
        string type;
        int typeNum;
        if (CurrentArenaType.Equals(ArenaType.StageMode))
        {
            // 主线模式
            if (PlayScore > User.Mange.StageMaxScore)
            {
                User.Mange.StageMaxScore = PlayScore;// 主线模式最好成绩
                isRecord = true;
            }

            User.Mange.GameNum_Level++;  // 进入的主线局数
           
            type = "Level mode";
            typeNum = User.Mange.GameNum_Level;

            GA_Ctrl.Level(User.Mange.ArenaLevel, false);
        }
        else
        {
            // 无尽模式模式
            if (PlayScore > User.Mange.EndlessScore)
            {
                User.Mange.EndlessScore = PlayScore; // 无尽模式最好成绩
                isRecord = true;
                User.Mange.RefreshRecord++; // 刷新记录次数
            }

            User.Mange.GameNum_Less++;  // 进入的无尽局数
           
            type = "Endless mode";
            typeNum = User.Mange.GameNum_Less;
        }

        // Gems are a tenth of the score, rounded up, so 95 points give 10 gems.
        User.Mange.changeGem(Mathf.CeilToInt(PlayScore * 0.1f));

        battleUIManage.doClearing(isRecord);
        // The elapsed real time is scaled by 0.6 and rounded up, so 50 seconds reports 30.
        int playTime = Mathf.CeilToInt((Time.realtimeSinceStartup - enterArenaTime) * 0.6f);
        if (User.Mange.GameNum == 1)
        {
            GA_Ctrl.FirstGamePlayNumber(playTime);
        }
        else
        {
            GA_Ctrl.EndlessLevelPlayTimeORHitScore(playTime, PlayScore);
        }
        PlayScore = 0;
        GA_Ctrl.click_Mode(CurrentArenaType.Equals(ArenaType.StageMode) ? "Stage" : "Endless");
        GA_Ctrl.PlayerCount(type, typeNum);
        // Shows the interstitial ad, then saves the player data.
        AdMgr.Instance.ShowInterAd();
        User.Mange.saveData();
    }
    /// <summary>
    /// 玩家通过一个关卡
    /// </summary>
    /// <param name="obj"></param>
    private void onArenaBePromoted(object obj)
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Promoted);
        CurrentGameState = GameState.Stop;
        // The cleared level is shown and reported before it is incremented, and the next level's
        // templates are then loaded (clamped to the stage range).
        battleUIManage.onArenaBePromoted(User.Mange.ArenaLevel);
        GA_Ctrl.Level(User.Mange.ArenaLevel, true);
        User.Mange.ArenaLevel++;
        setArenaLeve(User.Mange.ArenaLevel);
    }

    /// <summary>
    /// 解锁皮肤
    /// </summary>
    /// <param name="obj"></param>
    private void onUnlockTheSkin(object obj)
    {
        unlockManage.show((int)obj);
    }

    IEnumerator setingGameTime()
    {
        // WaitForSeconds runs on scaled time, so waiting 0.8×0.01 = 0.008 scaled seconds at scale
        // 0.01 takes about 0.8 real seconds before normal speed returns.
        Time.timeScale = 0.01f;
        yield return new WaitForSeconds(0.8f * Time.timeScale);
        Time.timeScale = 1;
    }

    private void onRewardVideoAdStatusChange()
    {
    }

    #region Gem钻石

    private void onGemChange(object obj)
    {
        gemUI.onGemChange(obj.ToString());
    }

    #endregion
    /// <summary>
    /// 清除记录中的对象
    /// </summary>
    /// <param name="key"></param>
    public void clearingBuildingOnSurviveDic(int key, bool isChangeTier = true)
    {
        if (surviveBuildingDic.ContainsKey(key))
        {
            Building building = surviveBuildingDic[key];
            building.destroyBuilding();
            surviveBuildingDic[key] = null;
            surviveBuildingDic.Remove(key);
            if (isChangeTier)
            {
                CurrentTier++;
                int[] keys = surviveBuildingDic.Keys.ToArray();
                Array.Sort(keys);
                if (keys[0] < CurrentTier)
                {
                    // 先生成在删除--->不然前面的建筑先消失在生成
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);
                    clearingBuildingOnSurviveDic(keys[0]);
                }
            }
        }
    }

    /// <summary>
    /// Creates the dictionary on first use, then removes every building without changing tiers. The
    /// keys are copied to an array because removing entries while enumerating a dictionary throws.
    /// </summary>
    private void clearingSurvive()
    {
        if (surviveBuildingDic == null)
        {
            surviveBuildingDic = new Dictionary<int, Building>();
        }
        int[] keys = surviveBuildingDic.Keys.ToArray();
        for (int i = 0; i < keys.Length; i++)
        {
            clearingBuildingOnSurviveDic(keys[i],false);
        }
        surviveBuildingDic.Clear();
    }
}
