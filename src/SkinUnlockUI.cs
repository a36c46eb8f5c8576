/*
 * Shows the skin-unlock popup with the unlocked ball's sprite, and returns to the previous layer
 * after its exit animation.
 */
using UnityEngine;
using UnityEngine.UI;

/// 解锁皮肤
public class SkinUnlockUI : MonoBehaviour
{

    [SerializeField, Tooltip("动画组件")]
    private Animation anim;

    [SerializeField, Tooltip("背景光")]
    private Transform guangTm;

    [SerializeField, Tooltip("道具icon")]
    private Image icon;

    /*——————————————入口——————————————*/
    //参数：皮肤索引
    public void show(int index)
    {
        // The sprite path is built from the index without padding, so index 3 loads
        // "Ball/Sprite/Ball_3" from Resources.
        icon.sprite = Resources.Load<Sprite>(string.Format("Ball/Sprite/Ball_{0:D}", index));
        // The image is resized to the sprite's own pixel size, so each skin keeps its size.
        icon.SetNativeSize();
        gameObject.SetActive(true);
    }

    /*——————————————按钮回调——————————————*/
    //关闭
    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);

        BaseManage<WindowManage>.Manage.playFinishAnimation(anim, "SkinUnlock", () =>
        {
            // Return to the previous layer happens before this popup hides, all inside the
            // animation's completion callback.
            BaseManage<WindowManage>.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        }, -1);

    }

    private void Update()
    {
        guangTm.Rotate(-guangTm.forward);
    }
}
