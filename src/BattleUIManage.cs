/*
 * Updates the battle HUD from game events: the score text, and a single fill bar that shows level
 * progress in stage mode and energy in endless mode. init resets the labels and the bar for the
 * current arena type. The public calls open the revive, results and promotion panels, and the
 * promotion panel's button raises GameEnterArena to continue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIManage : MonoBehaviour {

    [SerializeField, Tooltip("结算界面")]
    private ClearingUI clearingUI;
    [SerializeField, Tooltip("重生界面")]
    private RiseAgainUI riseAgainUI;

    [Space(20), SerializeField, Tooltip("关卡晋级界面")]
    private GameObject promotedUI;
    [SerializeField, Tooltip("晋级文本")]
    private Text promotedText;

    [SerializeField, Tooltip("当前分数")]
    private Text currentScore;
    [SerializeField, Tooltip("最高分数")]
    private Text bestScore;
    [SerializeField, Tooltip("进度条")]
    private Image bar;
    [SerializeField, Tooltip("当前赛场等级")]
    private Text currentLevel;
    [SerializeField, Tooltip("赛场遮罩")]
    private Image mask;

    /// <summary>
    /// 进度条的值
    /// </summary>
    private float barValue;

    private void Start () {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayScoreChange, upDateScore);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayEnergyChange, upDateEnergy);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateProgress);

        // The promotion panel is itself the button, so it must carry a Button component.
        Button vBtn = promotedUI.GetComponent<Button>();
        vBtn.onClick.AddListener(btnCallBack_promoted);
    }

    public void init () {
        gameObject.SetActive (true);
        if (SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.StageMode)) {
            bestScore.text = string.Format("best : {0:D}", User.Mange.StageMaxScore);
        } else {
            bestScore.text = string.Format("best : {0:D}", User.Mange.EndlessScore);
        }
        // Stage mode labels the bar with the arena level, and endless mode labels it with energy.
        currentLevel.text = SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.StageMode) ? string.Format("level{0:D}", User.Mange.ArenaLevel) : "energy";
           bar.fillAmount = 0;
        if (SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.StageMode)) { 
            // Progress starts from the current tier and upDateProgress adds one right away, so
            // tier 4 with a ToPoint of 10 shows 5/10 = 0.5.
            barValue = SingleClass<GameManage>.Interface.CurrentTier;
            upDateProgress(null);
        }

        showMask(false);
    }

    private void upDateScore (object obj) {
        currentScore.text = obj.ToString();
    }

    private void upDateProgress (object obj) {

        if (SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.StageMode)) {
            // Each checkpoint event adds one tier, in stage mode only. The ratio is clamped to
            // 0..1, and multiplying by 1f forces float division.
            barValue++;
            bar.fillAmount = Mathf.Clamp01(barValue / (SingleClass<GameManage>.Interface.ToPoint * 1f));
        }
    }
    private void upDateEnergy (object obj) {
        // The payload must be a boxed float, as the ball's energy broadcasts are; this writes the
        // same bar as the progress handler.
        float value = (float)obj;
        bar.fillAmount = value;
    }


    /// <summary>
    /// 重生
    /// </summary>
    public void doRiseAgain () {
        riseAgainUI.show ();
    }

    /// <summary>
    /// 结算
    /// </summary>
    /// <param name="isBreakARecord"></param>
    public void doClearing (bool isBreakARecord) {
        clearingUI.show (isBreakARecord);
    }


    /// <summary>
    /// 晋级
    /// </summary>
    /// <param name="tempId"></param>
    public void onArenaBePromoted (int tempId) {
        promotedText.text = string.Format ("Level {0:D}  Pass", tempId);
        promotedUI.SetActive (true);
        // Showing the panel also requests an interstitial ad.
        AdMgr.Instance.ShowInterAd();
    }


    private void btnCallBack_promoted () {
        promotedUI.SetActive (false);
        BaseManage<EventManage>.Manage.InvokeEvent (EventKey.GameEnterArena, null);
    }

    /// <summary>
    /// 显示蒙版
    /// </summary>
    public void showMask (bool isShow) {
        // Shown as translucent black; hidden as fully transparent white.
        if (isShow) {
            mask.color = new Color (0f, 0f, 0f, 0.43137255f);
        } else {
            mask.color = new Color(1f, 1f, 1f, 0f);
        }
    }




}
