/*
 * Shows the daily check-in window. On its first showing, it builds one DailyBonusItem per
 * configured slot object, and it refreshes every slot's state each time it opens. An external
 * timer pushes the remaining seconds through upDataTime, which makes a claim available at zero.
 * Claiming credits gems, broadcasts the claimed id and shows the reward popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// 登录打卡奖励
public class DailyBonusUI : MonoBehaviour
{
    /*——————————————对象——————————————*/

    [SerializeField, Tooltip("展示领取奖励")]
    private ShowGiftUI showGiftUI;

    [SerializeField, Tooltip("剩余时间")]
    private Text remainingTime;


    [SerializeField, Tooltip("物品集合")]
    private GameObject[] itemArray;

    [SerializeField, Tooltip("ok按钮")]
    private GameObject okBtn;

    /*——————————————对象池——————————————*/

    private DailyBonusItem[] bonuArray;

    /*——————————————变量——————————————*/

    private bool isCanGetGift
    {
        set
        {
            _isCanGetGift = value;
            // The OK button appears only while nothing can be claimed, so it and the claim state
            // are always opposite.
            okBtn.SetActive(!_isCanGetGift);
        }
        get
        {
            return _isCanGetGift;
        }
    }

    private bool _isCanGetGift;
    /// <summary>
    /// signinState records whether a gift was claimed during this opening, for the analytics event
    /// sent on close.
    /// </summary>
    private bool signinState;
    /*——————————————入口——————————————*/
    public void show()
    {
        // Items are created only on the first show. Slot index i takes check-in row i+1, so rows
        // are read starting from 1.
        if (bonuArray == null)
        {
            bonuArray = new DailyBonusItem[itemArray.Length];
            for (int index = 0; index < itemArray.Length; index++)
            {
                LoginPackData data = DataManage.Manage.getTable<LoginPackData>().getData(index + 1);
                DailyBonusItem item = itemArray[index].AddComponent<DailyBonusItem>();
                item.init(data, getGift);
                bonuArray[index] = item;
            }
        }
        // Slot states are set only here, so a claim or a timer reaching zero shows in the slots
        // only after the window is shown again.
        changeGiftState();
        gameObject.SetActive(true);
    }
    /*——————————————按钮回调——————————————*/
    public void btnCallBack_Close()
    {
        //GA埋点
        GA_Ctrl.click_Signin(signinState);
        // The flag is cleared after it is reported, so each opening is reported on its own.
        signinState = false;
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        BaseManage<WindowManage>.Manage.onReturnToThePreviousLayer();
        gameObject.SetActive(false);
    }
    /*——————————————时间刷新——————————————*/
    public void upDataTime(int seconds)
    {
        TimeSpan t = new TimeSpan(0, 0, seconds);
        // The seconds are shown as hh:mm:ss, so 3661 shows "01:01:01".
        remainingTime.text = t.ToString();
        if (seconds <= 0)
        {
            isCanGetGift = true;
        }
    }
    /*——————————————状态更改——————————————*/
    void changeGiftState()
    {
        for (int index = 0; index < bonuArray.Length; index++)
        {
            bonuArray[index].updateState(isCanGetGift);
        }
    }

    //领取奖励
    void getGift(LoginPackData data)
    {
        signinState = true;
        // Turning the flag off blocks a second claim and brings the OK button back.
        isCanGetGift = false;
        User.Mange.changeGem(data.AwardNum);
        // The claimed id is broadcast for other listeners. This class does not itself move
        // DailyBonusId forward.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.UpDateDailyBonus, data.id);
        showGiftUI.show(data.AwardNum);
    }
}
