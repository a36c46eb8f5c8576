/*
 * Shows the in-game online gift popup. It credits the gems as soon as it opens, and offers a "one
 * more" rewarded video that credits the same amount again. On close, it plays its exit animation
 * and returns to whichever layer was registered before it opened.
 */
using UnityEngine;
using UnityEngine.UI;

/// 游戏里面在线礼包
public class OnlineGift : MonoBehaviour
{
    /*——————————————对象——————————————*/

    [SerializeField, Tooltip("显示礼包领取成功界面")]
    private ShowGiftUI showGiftUI;


    [SerializeField, Tooltip("动画控制器")]
    private Animation anim;

    [SerializeField, Tooltip("奖励")]
    private Text award;

    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;

    [SerializeField, Tooltip("背景光")]
    private Transform guangTm;

    [SerializeField, Tooltip("再次领取按钮")]
    private GameObject oneMore;
    /*——————————————变量——————————————*/

    private int awardNum;

    /*——————————————入口——————————————*/
    public void show(int awardNum)
    {
        // Gems are added at display time, not on close, so closing without any other action still
        // keeps the reward.
        User.Mange.changeGem(awardNum);
        mask.SetActive(false);
        this.awardNum = awardNum;
        award.text = "x" + awardNum;
        gameObject.SetActive(true);
        // The second-claim button is offered only when a rewarded video is already loaded.
        oneMore.SetActive(SingleClass<GameManage>.Interface.IsRewardVideoAdLoaded);
    }

    /*——————————————按钮回调——————————————*/

    //再接再厉
    public void btnCallBack_OneMore()
    {
        GA_Ctrl.click_Gift(true);
        AdMgr.Instance.ShowRewardVideoAd(onResulit_OneMore);
    }
    private void onResulit_OneMore(bool resulit)
    {
        // A video result that arrives after the popup has closed is ignored, so the reward cannot
        // be granted twice.
        if (gameObject.activeSelf)
        {
            if (resulit)
            {
                User.Mange.changeGem(awardNum);
                // Passing true makes the reward popup's close action return to the previous layer,
                // because this popup hides itself here.
                showGiftUI.show(awardNum, true);
                gameObject.SetActive(false);
            }

        }
    }

    //关闭
    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "OnlineGift", () =>
        {
            BaseManage<WindowManage>.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        }, -1);
    }

    private void Update()
    {
        // Rotate by -forward turns the glow by about one degree per frame, so its spin speed
        // depends on the frame rate.
        guangTm.Rotate(-guangTm.forward);
    }

}
