/*
 * Controls one day's slot in the daily check-in grid. It finds its child objects, shows the day
 * label and award, and toggles its "Receive" and "Received" children to match a claim state worked
 * out from the player's current daily bonus id. Clicking "Receive" hands this slot's data back to
 * the owner's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//打卡礼物item
public class DailyBonusItem : MonoBehaviour
{
    /*——————————————功能界面对象——————————————*/
    //已经领取
    private GameObject received;
    //领取
    private GameObject receive;

    /*——————————————数据对象——————————————*/
    //数据
    private LoginPackData packData;
    //天数
    private Text dayText;
    //奖励
    private Text award;
    //领取回调函数
    private Action<LoginPackData> actionCallBack;

    /*——————————————属性——————————————*/
    //礼物状态
    private GiftState giftState
    {
        // Each state maps to a fixed pair of child visibilities. Both children are hidden when the
        // gift is not yet available. The children must have been found by init before the state is
        // set.
        set
        {
            switch (value)
            {
                case GiftState.AbleToGet:
                    receive.SetActive(true);
                    received.SetActive(false);
                    break;
                case GiftState.AlreadyGet:
                    receive.SetActive(false);
                    received.SetActive(true);
                    break;
                case GiftState.NotGet:
                    receive.SetActive(false);
                    received.SetActive(false);
                    break;
            }
            _giftState = value;
        }
        get
        {
            return _giftState;
        }
    }
    //当前状态
    private GiftState _giftState;


    /*——————————————初始化——————————————*/
    public void init(LoginPackData data, Action<LoginPackData> actionCallBack)
    {
        // Setup runs only once. A second call keeps the first data and callback and ignores the
        // new ones.
        if (received == null)
        {
            packData = data;
            // The children are looked up by exact name. If a child is missing, its Find returns
            // null, and the next call on it throws.
            received = transform.Find("Received").gameObject;
            receive = transform.Find("Receive").gameObject;
            dayText = transform.Find("Day").GetComponent<Text>();
            dayText.text = packData.name;
            award = transform.Find("Award").GetComponent<Text>();
            award.text = packData.AwardNum + string.Empty;
            Button btn = receive.GetComponent<Button>();
            btn.onClick.AddListener(btnCallBack_Get);
            this.actionCallBack = actionCallBack;
        }
    }
    //领取回调
    private void btnCallBack_Get()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        if (actionCallBack != null)
        {
            actionCallBack.Invoke(packData);
        }
    }
    /*——————————————状态刷新——————————————*/

    //更新状态
    public void updateState(bool isCanGetGift)
    {
        // Slot states follow the player's current bonus id. With DailyBonusId 3, slots 1 and 2
        // show as received. Slot 3 shows as claimable only if isCanGetGift is true, and later
        // slots show nothing.
        if (packData.id.Equals(User.Mange.DailyBonusId))
        {
            giftState = isCanGetGift ? GiftState.AbleToGet : GiftState.NotGet;
        }
        else if (packData.id < User.Mange.DailyBonusId)
        {
            giftState = GiftState.AlreadyGet;
        }
        else
        {
            giftState = GiftState.NotGet;
        }
    }


}
