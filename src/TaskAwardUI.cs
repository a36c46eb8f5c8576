/*
 * Shows a finished task's reward popup, fills its progress bar over about a second, spins the
 * glow, and pays the gems when the player closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskAwardUI : MonoBehaviour
{
    [SerializeField, Tooltip("动画管理器")] Animation anim;
    [SerializeField, Tooltip("奖励")] Text award;
    [SerializeField, Tooltip("任务进度")] Text taskValue;
    [SerializeField, Tooltip("遮罩")] GameObject mask;
    [SerializeField, Tooltip("背景光")] Transform guangTm;
    [SerializeField, Tooltip("任务描述")] Text describe;
    [SerializeField, Tooltip("进度条")] Image bar;

    int awardNum;

    public void showTaskAward(int param, int awardNum, string describeStr)
    {
        this.awardNum = awardNum;
        // Both sides show the same value: 10 shows as 10/10.
        taskValue.text = string.Format("{0:D}/{0:D}", param);
        award.text = "x" + awardNum;
        bar.fillAmount = 0f;
        describe.text = describeStr;
        mask.SetActive(false);
        gameObject.SetActive(true);
    }

    public void btnCallBack_Back()
    {
        // Gems are paid on close, not when the popup appears, and the mask blocks input during the
        // closing animation.
        User.Mange.changeGem(awardNum);
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        WindowManage.Manage.playFinishAnimation(anim, "TaskAward", () =>
        {
            WindowManage.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        });
    }

    private void Update()
    {
        guangTm.Rotate(-guangTm.forward);
        if(bar.fillAmount < 1)
        {
            // Adds the frame time each frame, so an empty bar fills in about one second.
            bar.fillAmount += Time.deltaTime;
        }
    }
}
