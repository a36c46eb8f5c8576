/*
 * Drives the end-of-round results screen: it shows the current and best score, an online gift
 * countdown and the current challenge's progress, and it routes button presses to other screens.
 * Each time the screen appears, gameObjShow reruns the animation, the gift countdown coroutine and
 * the task refresh, so returning from a sub-screen redraws everything. Before leaving for a
 * sub-screen, the class registers gameObjShow with WindowManage as the previous layer, so that
 * screen's close brings this one back. isgetTaskAward carries state across those returns within
 * one show. The UpDatePackage event feeds upDatePackageId, which resets the gift wait time and
 * restarts the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// 结算界面
public class ClearingUI : MonoBehaviour
{

    /*——————————————对象——————————————*/
    [SerializeField, Tooltip("任务奖励")]
    private TaskAwardUI taskAwardUI;

    [SerializeField, Tooltip("在线礼包")]
    private OnlineGift onlineGift;

    [SerializeField, Tooltip("商城")]
    private StoreUI storeUI;

    [SerializeField, Tooltip("设置")]
    private SetingUI setingUI;

    [SerializeField, Tooltip("动画控制器"), Space(20)]
    private Animation anim;

    [SerializeField, Tooltip("礼包")]
    private GameObject gifGo;

    [SerializeField, Tooltip("当前分数")]
    private Text currentScore;

    [SerializeField, Tooltip("最高分数")]
    private Text bestScore;

    [SerializeField, Tooltip("在线礼包时常")]
    private Text packageTime;

    [SerializeField, Tooltip("任务总进度")]
    private Text chalengeValue;

    [SerializeField, Tooltip("任务模块")]
    private GameObject task;

    [SerializeField, Tooltip("当前任务进度条")]
    private Image taskBar;

    [SerializeField, Tooltip("当前任务进度值")]
    private Text taskValue;

    [SerializeField, Tooltip("当前任务描述")]
    private Text taskDescribe;

    [SerializeField, Tooltip("在线礼包图标")]
    private Image onlineGiftImage;

    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;


    /*——————————————————变量———————————————————*/

    //当前任务是否领取奖励
    private bool isgetTaskAward;

    /*——————————————生命周期—————————————*/

    // Use this for initialization
    void Start()
    {
        // The listener is added once, when the component first starts, so UpDatePackage events
        // raised before then are not received here.
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.UpDatePackage, upDatePackageId);
    }

    /*————————————————入口————————————————*/

    //显示
    public void show(bool isBreakARecord)
    {
        currentScore.text = SingleClass<GameManage>.Interface.PlayScore + string.Empty;
        // The best score shown depends on the arena just played: the stage record for stage mode,
        // and the endless record otherwise.
        if (SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            bestScore.text = User.Mange.StageMaxScore + string.Empty;
        }
        else
        {
            bestScore.text = User.Mange.EndlessScore + string.Empty;
        }
        // A new results screen starts with no task reward claimed, so upDateTask reads the real
        // stat again instead of showing zero.
        isgetTaskAward = false;
        gameObjShow();
        GA_Ctrl.click_rankshare(isBreakARecord);
        //GA埋点 结算页出现视频都没有
        GA_Ctrl.JieSuan_VideoLoaded(SingleClass<GameManage>.Interface.IsRewardVideoAdLoaded);
    }

    /*——————————————————数据——————————————————*/
    //更新在线礼包id
    private void upDatePackageId(object obj)
    {
        // The event payload must be a boxed int; any other type makes this cast throw.
        int id = (int)obj;
        // Ids at or above the table's row count hide the gift. Otherwise the id is clamped into
        // 1..Count, so 0 or a negative id reads row 1. For example, with 5 rows, id 0 becomes 1
        // and id 5 hides the gift.
        if (id < DataManage.Manage.getTable<PackageData>().table.Count)
        {
            id = Mathf.Clamp(id, 1, DataManage.Manage.getTable<PackageData>().table.Count);
            var data = DataManage.Manage.getTable<PackageData>().getData(id);
            User.Mange.setPackageTime(data.waitTime);
            // This restarts the countdown so the new wait time is shown at once.
            upDatePackage();
        }
        else
        {
            gifGo.SetActive(false);
        }
    }

    private void upDatePackage()
    {
        // StartCoroutine cannot run on an inactive object, so the countdown only restarts while
        // the screen is visible. gameObjShow calls this again after activation.
        if (gameObject.activeSelf)
        {
            // The coroutine is started by name, so it can be stopped by the same name. This keeps
            // two countdowns from ticking at once.
            StopCoroutine("upDatePackageTime");
            StartCoroutine("upDatePackageTime");
        }
    }

    //时间更新
    private IEnumerator upDatePackageTime()
    {
        if (User.Mange.PackageId < DataManage.Manage.getTable<PackageData>().table.Count)
        {
            gifGo.SetActive(true);
            // The stored package time is parsed as a DateTime, i.e. the moment the gift becomes
            // claimable.
            DateTime oldData = Convert.ToDateTime(User.Mange.PackageTime);
            DateTime newData = System.DateTime.Now;
            // If that moment has already passed, the gift is ready immediately.
            if (newData >= oldData)
            {
                upDateTimeShow(0);
            }
            else
            {
                TimeSpan t1 = new TimeSpan(oldData.Ticks);
                TimeSpan t2 = new TimeSpan(newData.Ticks);
                // The remaining time is truncated to whole seconds. For example, 90.7 s remaining
                // gives 90.
                TimeSpan tSub = t1.Subtract(t2).Duration();
                int seconds = (int)tSub.TotalSeconds;
                // The counter is decremented before each display, so 90 shows 89 first. When it
                // reaches 0 it shows "Ready" and ends after one more second.
                while (seconds > 0)
                {
                    seconds--;
                    upDateTimeShow(seconds);
                    yield return new WaitForSeconds(1);
                }
            }
        }
        else
        {
            gifGo.SetActive(false);
        }

    }


    private void upDateTimeShow(int seconds)
    {
        // Zero is the only point where the gift icon becomes clickable again.
        if (seconds <= 0)
        {
            onlineGiftImage.raycastTarget = true;
            packageTime.text = "Ready";
        }
        else
        {
            TimeSpan t = new TimeSpan(0, 0, seconds);
            // TimeSpan formats as hh:mm:ss, so 125 seconds shows "00:02:05".
            packageTime.text = t.ToString();
        }
    }

    //领取礼包
    public void btnCallBack_GetPackage()
    {
        GA_Ctrl.JieSuan_GiftClick();
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // The icon stops taking clicks until the next countdown reaches zero, which blocks a
        // second claim.
        onlineGiftImage.raycastTarget = false;
        int id = User.Mange.PackageId;
        // The package row is read before the event is raised, so the award shown comes from the id
        // that was just claimed.
        var data = DataManage.Manage.getTable<PackageData>().getData(id);
        // The current id is broadcast. This class's own upDatePackageId handles it by resetting
        // the wait time.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.UpDatePackage, id);
        // This return target lets OnlineGift's close action bring the results screen back.
        BaseManage<WindowManage>.Manage.addPreviousLayer(() =>
        {
            gameObjShow();
        });
        onlineGift.show(data.AwardNum);
    }

    //返回大厅
    public void btnCallBack_ReturnHall()
    {
        GA_Ctrl.JieSuan_GoHomeClick();
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // Going to the hall registers this screen as the return layer by default.
        gotoUI(() =>
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ReturnToTheHall, null);
        });

    }

    //重新开始
    public void btnCallBack_restar()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gotoUI(() =>
        {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, null);
        }, false);
        GA_Ctrl.JieSuan_RestarClick();
    }

    //皮肤
    public void btnCallBack_Skin()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gotoUI(() =>
        {
            storeUI.show();
        });

    }

    //设置
    public void btnCallBack_Seting()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gotoUI(() =>
        {
            setingUI.showSeting();
        });
    }

    //twitter
    public void btnCallBack_Twitter()
    {
        // The Twitter button does the same thing as the hall button.
        btnCallBack_ReturnHall();
    }

    /*——————————————逻辑处理——————————————*/
    //界面之间的跳转
    private void gotoUI(Action actionCallBak, bool isReturn = true)
    {
        // The mask blocks further input while the closing animation plays.
        mask.SetActive(true);
        if (isReturn)
        {
            BaseManage<WindowManage>.Manage.addPreviousLayer(gameObjShow);
        }


        // The screen is hidden only after the animation finishes and the target action has run.
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "Clearing", () =>
        {
            actionCallBak();
            gameObject.SetActive(false);
        });
    }

    //界面显示
    private void gameObjShow()
    {
        // The mask is lowered first, because gotoUI and a completed task leave it raised.
        mask.SetActive(false);
        gameObject.SetActive(true);
        anim.Play("Clearing");
        // Activation has to happen before this call, because upDatePackage only starts the
        // countdown on an active object.
        upDatePackage();
        upDateTask();
    }

    //更新任务信息
    private void upDateTask()
    {
        int taskCount = DataManage.Manage.getTable<TaskData>().table.Count;
        // TaskId is compared with <= against the row count, so ids run from 1. Once every task is
        // done, the task module is hidden.
        if (User.Mange.TaskId <= taskCount)
        {
            chalengeValue.text = string.Format("challenge {0:D}/{1:D}", User.Mange.TaskId, taskCount);
            TaskData data = DataManage.Manage.getTable<TaskData>().getData(User.Mange.TaskId);
            int oldNum = 0;
            // The task type picks which player stat counts as progress. An unlisted type leaves
            // progress at 0.
            switch (data.type)
            {
                case 1: //发射次数
                    oldNum = User.Mange.GameNum;
                    break;
                case 2: //跑酷模式单次分数达标
                    oldNum = User.Mange.EndlessScore;
                    break;
                case 3: //竞技场模式关卡初始值
                    oldNum = User.Mange.ArenaLevel;
                    break;
                case 4://库存数量
                    oldNum = User.Mange.UserSkinArray.Length;
                    break;
                case 5://单次跑酷连环数量初始值
                    oldNum = User.Mange.SinglePassMaxNum;
                    break;
                case 6://复活次数
                    oldNum = User.Mange.RiseAgainCount;
                    break;
                case 7://累计通过障碍物个数
                    oldNum = User.Mange.ThroughObstacles;
                    break;
            }
            taskDescribe.text = data.name;
            // After a reward was claimed in this showing, the next task starts from zero instead
            // of reusing the stat.
            oldNum = isgetTaskAward ? 0 : oldNum;
            bool isAccomplish = oldNum >= data.param;
            // Progress above the target is clamped for display. With a target of 10 and a stat of
            // 13, the screen shows "10/10" and the task counts as accomplished.
            oldNum = isAccomplish ? data.param : oldNum;
            taskValue.text = string.Format("{0:D}/{1:D}", oldNum, data.param);
            taskBar.fillAmount = Mathf.Clamp01(oldNum / (data.param * 1.0f));
            // A finished task keeps the mask raised so no button can be pressed before the reward
            // window takes over.
            mask.SetActive(isAccomplish);
            // The bar is animated from zero up to the progress value, and the completion step runs
            // only after the animation.
            StartCoroutine(loadTaskValue(oldNum, data.param, () =>
           {
               if (isAccomplish)
               {
                   // The reward window's close action returns here through this registered layer.
                   BaseManage<WindowManage>.Manage.addPreviousLayer(gameObjShow);
                   BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "Clearing", () =>
                {
                    taskAwardUI.showTaskAward(data.param, data.AwardNum, data.name);
                    gameObject.SetActive(false);
                });
                   isgetTaskAward = true;
                   // Moving to the next task happens after the reward is queued, so the analytics
                   // call below reports the new id whenever the task was accomplished.
                   User.Mange.TaskId++;
               }
               GA_Ctrl.click_Challenge(User.Mange.TaskId + string.Empty, isAccomplish);
           }));
        }
        else
        {
            // With every task finished, the whole challenge block stays hidden.
            task.SetActive(false);
        }
    }

    //更新任务进度条
    private IEnumerator loadTaskValue(int barValue, int barMaxlue, Action actionCallBack)
    {
        float value = 0;
        // The animation target is min(progress, maximum).
        float count = barValue > barMaxlue ? barMaxlue : barValue;
        while (value < count)
        {
            // Each frame adds deltaTime × target, so the bar fills in about one second whatever
            // the target. With progress 4 of 10, the bar reaches 0.4 after roughly one second.
            value += Time.deltaTime * count;
            taskBar.fillAmount = Mathf.Clamp01(value / (barMaxlue * 1.0f));
            yield return new WaitForEndOfFrame();
        }
        // When the target is 0, the loop never runs and the callback fires at once.
        if (actionCallBack != null)
        {
            actionCallBack.Invoke();
        }

    }
}
