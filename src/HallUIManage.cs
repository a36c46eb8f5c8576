/*
 * Drives the lobby's daily bonus flow. Start subscribes UpDateDailyBonus to the UpDateDailyBonus
 * event, and init shows the lobby and calls it with 0, which only restarts the countdown. A claim
 * event carrying a day from 1 to 7 advances User.Mange.DailyBonusId, sets the next cooldown and
 * saves. The upDateDailyBonusTime coroutine then ticks the remaining seconds into dailyBonusUI.
 * When they reach zero it opens the bonus screen, hides the lobby and pushes a back action onto
 * WindowManage.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class HallUIManage : MonoBehaviour {

    [SerializeField]
    [Tooltip("大厅界面")]
    HallUI hallUI;

    [SerializeField]
    [Tooltip("每日礼包界面")]
    DailyBonusUI dailyBonusUI;

    void Start () {
        EventManage.Manage.AddEventListener(EventKey.UpDateDailyBonus, UpDateDailyBonus);
    }

    public void init()
    {
        gameObject.SetActive(true);

        hallUI.init();

        UpDateDailyBonus(0);
    }

    void UpDateDailyBonus(object obj)
    {
        // The event payload must be a boxed int; a payload of any other type throws here.
        int day = (int)obj;
        if (day>0 && day <=7)
        {
            User.Mange.DailyBonusId += 1;

            // Claiming day 7 sets no new cooldown, and DailyBonusId becomes 8, so the countdown
            // coroutine does nothing afterwards.
            if (day<7)
            {
                // The cooldown comes from the next day's row, so claiming day 3 waits for the
                // waitTime of entry 4.
                LoginPackData loginPackData = DataManage.Manage.getTable<LoginPackData>().getData(day + 1);
                User.Mange.setDailyBonusTime(loginPackData.waitTime);
            }

            User.Mange.saveData();

            if (dailyBonusUI.gameObject.activeSelf)
            {
                dailyBonusUI.show();
            }
        }

        StartCoroutine("upDateDailyBonusTime");
    }

    IEnumerator upDateDailyBonusTime()
    {
        if(User.Mange.DailyBonusId<=7)
        {
            // The first bonus has no wait, so the screen opens at once.
            if(User.Mange.DailyBonusId.Equals(1))
            {
                dailyBonusUI.upDataTime(0);
            }
            else
            {
                DateTime pauseT = Convert.ToDateTime(User.Mange.DailyBonusTime);
                DateTime resumeT = DateTime.Now;

                if (resumeT >= pauseT)
                {
                    // 如果当前时间大于下一天时候， 直接变成0
                    dailyBonusUI.upDataTime(0);
                }
                else
                {
                    TimeSpan ts1 = new TimeSpan(pauseT.Ticks);
                    TimeSpan ts2 = new TimeSpan(resumeT.Ticks);
                    TimeSpan tsSub = ts1.Subtract(ts2).Duration();

                    // Fractions are dropped, so 90.7 seconds left counts down 90, 89 and so on to
                    // 0, one step per second.
                    int seconds = (int)tsSub.TotalSeconds;
                    while (seconds > 0)
                    {
                        dailyBonusUI.upDataTime(seconds);
                        yield return new WaitForSeconds(1.0f);
                        seconds--;

                        dailyBonusUI.upDataTime(seconds);
                    }
                }
            }

            WindowManage.Manage.addPreviousLayer(() => { hallUI.returnCallBack(); });
            dailyBonusUI.show();

            hallUI.gameObject.SetActive(false);
        }    
    }
}
