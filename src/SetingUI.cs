/*
 * Shows the settings popup with a music on/off toggle stored through SoundManager. Its back button
 * plays the exit animation and then returns to the registered previous layer.
 */
using UnityEngine;

/// 设置界面
public class SetingUI : MonoBehaviour
{

    /*——————————————对象——————————————*/

    [SerializeField, Tooltip("音乐按钮 开")]
    private GameObject bgmOn;

    [SerializeField, Tooltip("音乐按钮 关")]
    private GameObject bgmOff;

    [SerializeField, Tooltip("动画组件")]
    private Animation anim;

    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;

    /*——————————————入口——————————————*/
    //显示设置
    public void showSeting()
    {
        // A saved state of 1 means music is off. Any other value shows the "on" button.
        bgmOn.SetActive(SoundManager.Manage.SavePlayState != 1);
        bgmOff.SetActive(SoundManager.Manage.SavePlayState == 1);
        mask.SetActive(false);
        gameObject.SetActive(true);
        anim.Play("seting");
    }
    /*——————————————按钮回调——————————————*/
    //设置音频状态
    public void btnCallBack_SetSoundState(int state)
    {
        // The button passes 0 for on and 1 for off. Any other value hides both buttons but is
        // still saved.
        bgmOn.SetActive(state == 0);
        bgmOff.SetActive(state == 1);
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        SoundManager.Manage.SavePlayState = state;
    }
    //返回
    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // The mask blocks repeat taps while the exit animation plays.
        mask.SetActive(true);
        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "seting", () =>
        {
            BaseManage<WindowManage>.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        }, -1);
    }

}
