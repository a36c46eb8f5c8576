/*
 * Shows a reward amount with a spinning glow. On close, it returns to the previous layer only if
 * the caller asked for that when opening it.
 */
using UnityEngine;
using UnityEngine.UI;

/// 展示领取奖励的数量
public class ShowGiftUI : MonoBehaviour
{

    /*——————————————对象——————————————*/

    [SerializeField, Tooltip("动画控制器")]
    private Animation anim;

    [SerializeField, Tooltip("奖励")]
    private Text award;


    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;

    [SerializeField, Tooltip("背景光")]
    private Transform guangTm;

    /*——————————————变量——————————————*/
    //是否回到上一界面
    private bool isReturnToThePrevious;
    /*——————————————入口——————————————*/
    // awardNum奖励数  ，是否回到上级界面
    public void show(int awardNum, bool isReturnToThePrevious = false)
    {
        mask.SetActive(false);
        award.text = "x" + awardNum;
        // The caller decides whether closing returns a layer. OnlineGift passes true because it
        // hid itself, while DailyBonusUI uses the default false so its window stays underneath.
        this.isReturnToThePrevious = isReturnToThePrevious;
        gameObject.SetActive(true);
    }

    /*——————————————按钮回调——————————————*/
    //关闭
    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        // The exit animation uses the clip named "OnlineGift", so this object's Animation must
        // contain a clip with that name.
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "OnlineGift", () =>
        {
            if (isReturnToThePrevious)
            {
                BaseManage<WindowManage>.Manage.onReturnToThePreviousLayer();
            }

            gameObject.SetActive(false);
        }, -1);
    }
    private void Update()
    {
        // The glow turns about one degree per frame, like the online gift popup.
        guangTm.Rotate(-guangTm.forward);
    }
}
