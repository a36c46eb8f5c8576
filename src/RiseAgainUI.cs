/*
 * Offers a revive after death. It shows the scores, then drains a ring over about ten seconds
 * while ticking a sound each second. If the ring runs out, or the player declines, the game goes
 * to the results screen. Watching a rewarded video either continues the game or, if the video
 * fails, goes to the results screen as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// 重生界面
public class RiseAgainUI : MonoBehaviour
{

    [SerializeField, Tooltip("历史最高分")]
    private Text maxScore;
    [SerializeField, Tooltip("当前分数")]
    private Text score;
    [SerializeField, Tooltip("生命圈")]
    private Image biosphere;

    /*——————————————变量——————————————*/
    //是否正在观看视频
    private bool isWatchIng;

    /*——————————————入口——————————————*/
    public void show()
    {
        //显示最终分数和历史分数
        if (SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            maxScore.text = User.Mange.StageMaxScore + string.Empty;
        }
        else
        {
            maxScore.text = User.Mange.EndlessScore + string.Empty;
        }
        score.text = SingleClass<GameManage>.Interface.PlayScore + string.Empty;

        gameObject.SetActive(true);
        //开始倒计时
        StartCoroutine(toDecrease());
    }
    /*——————————————按钮回调——————————————*/
    //继续复活buttons
    public void btnCallBack_Continue()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // Setting this flag stops the countdown loop, so the timer cannot send the player to
        // results while the video plays.
        isWatchIng = true;

        //GA 视频按钮
        GA_Ctrl.Fuhuo_VideoWatchClick();

        //开始播放视频
        AdMgr.Instance.ShowRewardVideoAd(onResulit_Again);
    }
    /*——————————————内部实现——————————————*/
    //时间倒数
    private IEnumerator toDecrease()
    {
        // The flag and the ring are reset at the start of each countdown.
        isWatchIng = false;
        biosphere.fillAmount = 1;
        // Starting at 0 makes the first frame play the tick sound right away.
        float startTime = 0;
        while (biosphere.fillAmount > 0 && !isWatchIng)
        {

            if (Time.realtimeSinceStartup - startTime > 1)
            {
                startTime = Time.realtimeSinceStartup;
                SoundManager.Manage.playEffectById((int)SoundClip.Restar);
            }
            // Each frame removes deltaTime/10, so a full ring drains in about ten seconds.
            biosphere.fillAmount -= Time.deltaTime / 10;
            yield return new WaitForEndOfFrame();
        }
        //进入结束界面
        if (!isWatchIng)
        {
            // The timer runs out the same way the decline button works. Hiding the window in that
            // path also stops this coroutine.
            btnCallBack_Back();
        }
    }
    //结束
    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        //GA 取消按钮
        GA_Ctrl.Fuhuo_ContinueClick();

        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
        closeWindow();
    }
    /*——————————————委托回调——————————————*/
    private void onResulit_Again(bool resulit)
    {
        // A video result that comes after the window has closed is ignored.
        if (gameObject.activeSelf)
        {
            // Both outcomes close the window. Success continues play, and failure goes to results.
            if (resulit)
            {
                //继续游戏
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameContinue, null);
                closeWindow();
            }
            else
            {
                //请求广告失败
                //报错广播结束界面
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
                closeWindow();
            }

        }
    }

    //关闭
    private void closeWindow()
    {
        gameObject.SetActive(false);
    }
}
