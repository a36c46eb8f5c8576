/*
 * Runs the main menu. It shows the stage and endless records, starts either game mode after the
 * menu's exit animation, and opens the store or settings with returnCallBack registered as the way
 * back. Update drifts the score labels upward in a fade-in and fade-out loop that pauses between
 * passes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// 大厅界面
public class HallUI : MonoBehaviour
{
    /*——————————————对象——————————————*/
    [SerializeField, Tooltip("设置界面")]
    private SetingUI setingUI;

    [SerializeField, Tooltip("商城界面")]
    private StoreUI storeUI;

    [SerializeField, Tooltip("动画"), Space(20)]
    private Animation anim;

    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;

    [SerializeField, Tooltip("分数数组")]
    private RectTransform[] scoreTmAry;

    [SerializeField, Tooltip("分数文本数组")]
    private Text[] scoreTextAry;

    /*——————————————变量——————————————*/
    private Color scoreColor;
    /// <summary>
    /// This is the real time at which the last drift pass ended, and it starts a five-second pause.
    /// </summary>
    private float lastMoveTime;

    /*——————————————入口——————————————*/
    public void init()
    {
        //刷新数据
        scoreTextAry[0].text = User.Mange.StageMaxScore + string.Empty;
        // scoreTextAry slot 0 holds the stage record and slot 1 the endless record.
        scoreTextAry[1].text = User.Mange.EndlessScore + string.Empty;
        //显示出来
        gameObject.SetActive(true);
        // The base label colour is captured after activation, and Update changes only its alpha.
        scoreColor = scoreTextAry[0].color;
    }
    /*——————————————按钮回调——————————————*/
    //关卡模式
    public void btnCallBack_StageMode()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "HallAnimation", () =>
        {
            //通知进入竞技场模式
            SingleClass<GameManage>.Interface.CurrentArenaType = ArenaType.StageMode;
            // The mode is set before the event is raised, so listeners entering the arena read the
            // chosen mode.
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, false);
            gameObject.SetActive(false);
        }, -2.5f);

    }

    //跑酷模式
    public void btnCallBack_EndlessMode()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "HallAnimation", () =>
        {
            //通知进入跑酷
            SingleClass<GameManage>.Interface.CurrentArenaType = ArenaType.EndlessMode;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, false);
            gameObject.SetActive(false);
        }, -2.5f);
    }

    //皮肤
    public void btnCallBack_Skin()
    {
        GA_Ctrl.click_Skin();
        gotoUI(() =>
        {
            storeUI.show();
        });
    }

    //设置
    public void btnCallBack_Seting()
    {
        GA_Ctrl.click_Set();
        gotoUI(() =>
        {
            setingUI.showSeting();
        });
    }

    /// <summary>
    /// 从下级界面返回
    /// </summary>
    public void returnCallBack()
    {
        // This lowers the mask raised by gotoUI and replays the entrance animation.
        mask.SetActive(false);
        gameObject.SetActive(true);
        anim.Play("HallAnimation");
    }

    /// <summary>
    /// 界面跳转
    /// </summary>
    /// <param name="actionCallBak">跳转界面的回到</param>
    private void gotoUI(Action actionCallBak)
    {
        // gotoUI plays the button sound here, so the store and settings buttons do not play their
        // own.
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        BaseManage<WindowManage>.Manage.addPreviousLayer(returnCallBack);
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "HallAnimation", () =>
        {
            // Unlike the mode buttons, this callback leaves the hall active beneath the opened
            // screen.
            actionCallBak();
        });
    }

    private void Update()
    {
        //分数浮动
        if (Time.realtimeSinceStartup - lastMoveTime > 5)
        {
            // Once five real seconds have passed since the last pass, every label moves up 30
            // units per second. All labels share one colour, and any label passing y=70 ends the
            // pass.
            for (int index = 0; index < scoreTmAry.Length; index++)
            {
                Vector2 tmp = scoreTmAry[index].anchoredPosition;
                tmp.y += Time.deltaTime * 30;
                // Alpha is 1 at y=0 and falls to 0 at y=±70. For example, y=-35 or y=35 gives
                // alpha 0.5, so labels fade in while rising to 0 and fade out above it.
                if (tmp.y > 0 && tmp.y <= 70)
                {
                    scoreColor.a = (70 - tmp.y) / 70;
                }
                else if (tmp.y <= 0)
                {
                    scoreColor.a = (70 + tmp.y) / 70;
                }
                else
                {
                    // Beyond 70 the label jumps back to -70. The alpha from the previous frame is
                    // kept, which is almost 0, so the label stays nearly invisible during the
                    // pause.
                    tmp.y = -70;
                    lastMoveTime = Time.realtimeSinceStartup;

                }
                scoreTextAry[index].color = scoreColor;
                scoreTmAry[index].anchoredPosition = tmp;
            }
        }

    }
}
