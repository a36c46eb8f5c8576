/*
 * Holds the player's profile and keeps it in PlayerPrefs. PlayerPrefsExtend loads the shared
 * instance from Mange lazily by reflecting over its public fields, and most setters write it
 * straight back through the same helper. DailyBonusId, PackageId, TaskId and the two cooldown
 * setters change only memory, so callers must call saveData afterwards. The loader turns missing
 * or negative ints into 0, so the getters treat 0 as the default: skin 3001, trail 101 and task 1.
 */
using UnityEngine;
using System;

public class User  {

    public string name = string.Empty;
   
    /// <summary>
    /// The -1000 initial values are never saved, because the saver skips negative ints. Loading
    /// replaces them with the stored value or 0.
    /// </summary>
    public int _gem = -1000;  // 用户的钻石

    public int GameNum = -1000;  // 用户游戏总次数， 包括玩的时候死亡的次数
    public int GameNum_Less = -1000; // 用户游戏总次数， 只计算玩的时候死亡的次数
    public int GameNum_Level = -1000;     //  用户游戏关卡 ， 无尽模式不算在内
    public int StageMaxScore = -1000;   // 闯关最大分数
    public int EndlessScore = -1000;    //  无尽模式最大支付

    public int _arenaLevel = -1000;    // arenaLevel !!! 可变量 

    public int _useSkin = -1000;   //  当前使用的是哪个皮肤
    public string skins = string.Empty;   // 用户拥有的皮肤

    public int _useTailing = -1000;   // 当前使用的拖尾  id

    public int showGiftvideo = -1000;  // 是否显示免费天赋视频 >0 显示
    /// <summary>
    /// Stored with DateTime.ToString in the current culture and read back with Convert.ToDateTime.
    /// </summary>
    public string DailyBonusTime = string.Empty;  // 视频冷却时间
    public int _dailyBonusId = -1000;  // 今日已看视频

    public string PackageTime = string.Empty;  // 视频冷却时间
    public int _packageId = -1000;    // 今日已看视频

    public int _taskId = -1000;  // 当前任务id

    /*                                                                                  以下变量没用到                     */
    public int GameIntervalNum = -1000; // 游戏内插屏广告的控制，每N次游戏显示一次
    public int RefreshRecord = -1000; // 刷新游戏记录的时机
    public int LastNotPlay = -1000; // 最近一次未玩的时间，如果和当前时间不同则加载游戏记录
    public int SinglePassMaxNum = -1000; // 单次通过最大数量
    public int RiseAgainCount = -1000; // 复活次数
    public int ThroughObstacles = -1000;// 无敌状态下通过的障碍物数量

    public string loginTime = string.Empty;//  登录时间 比较当前是否是下一天（结合礼包）

    /// <summary>
    /// This field is private and static, so the reflection-based save and load skip it.
    /// </summary>
    static User _manage = null;





    ///////////////////////////////////////////////
    ///
    /// 静态对象
    /// 

    public static User Mange
    {
        get
        {
            // The first access loads from PlayerPrefs under the "user" prefix, and later accesses
            // reuse that instance.
            if (_manage == null)
            {
                _manage = PlayerPrefsExtend.GetValue<User>("user");
            }
            return _manage;
        }
    }

    public void saveData()
    {
        // Always writes the shared instance, whichever instance this is called on.
        PlayerPrefsExtend.Save("user", Mange);
    }

    #region  User 变量

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
            saveData();
        }
    }

    // 用户的钻石
    public int Gem
    {
        get
        {
            return _gem;
        }
    }

    public void changeGem(int value)
    {
        // The event carries the new total, not the change.
        _gem += value;
        saveData();
        EventManage.Manage.InvokeEvent(EventKey.PlayGemChange, _gem);
    }


    public int ArenaLevel
    {
        get
        {
            // Returns 1 for a stored 0 without changing the field.
            if (_arenaLevel <= 0)
            {
                return 1;
            }
            return _arenaLevel;
        }
        set
        {
            _arenaLevel = value;
            PlayerPrefsExtend.Save("user", Mange);
        }
    }

    // 当前使用的皮肤
    public int UseSkin
    {
        get
        {
            // Writes the default into the field but does not save it.
            if (_useSkin == 0)
            {
                _useSkin = 3001;
            }
            return _useSkin;
        }
        set
        {
            _useSkin = value;
            PlayerPrefsExtend.Save("user", Mange);
        }
    }

    // 已拥有的所有皮肤
    string _Skins
    {
        get
        {
            // An empty list becomes just the default skin 3001, and that is saved.
            if (string.IsNullOrEmpty(skins))
            {
                skins = "3001";
                PlayerPrefsExtend.Save("user", Mange);

            }
            return skins;
        }
    }

    public int[] UserSkinArray
    {
        get
        {
            // Skins are stored joined by '+', so "3001+3005" gives {3001, 3005}; a non-numeric
            // piece throws.
            string[] _skinStr = _Skins.Split('+');
            int[] _skinArr = new int[_skinStr.Length];
            for (int i = 0; i < _skinArr.Length; i++)
            {
                _skinArr[i] = int.Parse(_skinStr[i]);
            }

            return _skinArr;
        }
    }

    public void addSkin(int skinId)
    {
        // A skin the player already owns is not appended again.
        bool isNew = true;
        for (int i = 0; i < UserSkinArray.Length; i++)
        {
            if (UserSkinArray[i].Equals(skinId))
            {
                isNew = false;
                break;
            }
        }

        if (isNew)
        {
            skins = _Skins + "+" + skinId;
            PlayerPrefsExtend.Save("user", Mange);
        }
    }

    // 当前使用的尾巴
    public int UseTailing
    {
        get
        {
            if (_useTailing == 0)
            {
                _useTailing = 101;
            }
            return _useTailing;
        }
        set
        {
            _useTailing = value;
            PlayerPrefsExtend.Save("user", Mange);
        }
    }


    // 是否显示免费天赋视频
    public int ShowGiftvideo
    {
        get
        {
            return showGiftvideo;
        }
        set
        {
            showGiftvideo = value;
            PlayerPrefsExtend.Save("user", Mange);
        }
    }

    // 免费天赋冷却时间
    public void setDailyBonusTime(float cdTime)
    {
        // Sets the time when the next bonus becomes available; it is not saved here.
        DailyBonusTime = System.DateTime.Now.AddSeconds(cdTime).ToString();
    }

    public int DailyBonusId
    {
        get
        {
            // A stored 0 reads as day 1.
            if (_dailyBonusId <= 0)
            {
                return 1;
            }
            return _dailyBonusId;
        }
        set
        {
            _dailyBonusId = value;
        }
    }

    // 当前测试环境的充值礼包的购买数量
    public int PackageId
    {
        get
        {
            return _packageId;
        }
        set
        {
            _packageId = value;
        }
    }

    public void setPackageTime(float cdTime)
    {
        // Each call counts one more package and starts its cooldown, then saves.
        _packageId += 1;
        PackageTime = System.DateTime.Now.AddSeconds(cdTime).ToString();
        saveData();
    }


    // 当前任务id
    public int TaskId
    {
        get
        {
            if (_taskId.Equals(0))
            {
                _taskId = 1;
            }
            return _taskId;
        }
        set
        {
            _taskId = value;
        }
    }
    #endregion  


    // 免费礼包
    public void checkLoginDay()
    {
        if (string.IsNullOrEmpty(loginTime))
        {
            loginTime = System.DateTime.Now.ToString();
            PlayerPrefsExtend.Save("user", Mange);
        }
        else
        {
            // The time is read back in the same culture it was written with.
            DateTime pauseT = Convert.ToDateTime(loginTime);
            DateTime resumeT = System.DateTime.Now;

            TimeSpan ts1 = new TimeSpan(pauseT.Ticks);
            TimeSpan ts2 = new TimeSpan(resumeT.Ticks);
            TimeSpan tsSub = ts1.Subtract(ts2).Duration();

            // A reset needs a full 24 hours, not a change of date. A time stored at 10:00 and
            // checked at 09:00 the next day is 23 hours, so there is no reset. At 10:00 the next
            // day, PackageId resets to 1 and the time is stamped again.
            if (resumeT > pauseT && tsSub.Days >= 1)
            {
                // 如果大于登录时间一天则重置充值礼包
                PackageId = 1;
                loginTime = System.DateTime.Now.ToString();

                PlayerPrefsExtend.Save("user", Mange);
            }
        }
    }

}
