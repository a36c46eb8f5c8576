using UnityEngine;

/// <summary>
/// 小球模型，挂在皮肤预制件Ball/Modle/Ball_ID上
/// </summary>
public class Ball : MonoBehaviour {
    [SerializeField, Tooltip("拖尾")]
    private GameObject tail;
    [SerializeField, Tooltip("落地动画")]
    private Animation anim;

    /// <summary>
    /// 显示或隐藏拖尾
    /// </summary>
    public void tailSetActive (bool isActive) {
        tail.SetActive(isActive);
    }

    /// <summary>
    /// 播放落地动画
    /// </summary>
    public void playBottomAnim () {
        anim.Play();
    }
}
