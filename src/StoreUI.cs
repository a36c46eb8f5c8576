/*
 * Builds the skin shop once from the shop table, then reopens it on every call to show. StoreUI
 * owns the list of StoreItem slots and gives each slot two callbacks. A paid purchase calls
 * lockTheSkin, which closes the store and raises UnlockTheSkin. onLockTheSkin answers that event
 * by making every slot recheck ownership and equip the bought skin. A watched reward video grants
 * 50 gems and opens the gift popup, and StoreItem keeps each slot's state in step with its child
 * objects and the player's equipped skin.
 */
using DataManage;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreUI : MonoBehaviour
{

    [SerializeField, Tooltip("显示礼包获得")] ShowGiftUI shouGiftUI;
    [SerializeField, Tooltip("动画控制器")] Animation anim;
    [SerializeField, Tooltip("展示内容区域")] Transform content;
    [SerializeField, Tooltip("第一个商品槽")] GameObject firstItem;
    [SerializeField, Tooltip("遮罩")] GameObject mask;
    [SerializeField, Tooltip("视频奖励")] GameObject moveGo;
    [SerializeField, Tooltip("购买失败")] GameObject payFailed;

    /// <summary>
    /// Null until the first show call, and that null is what starts the one-time build.
    /// </summary>
    List<StoreItem> itemList;

    public void show()
    {
        if (itemList == null)
        {

            itemList = new List<StoreItem>();
            // The template gets its StoreItem before any cloning, so every clone made by
            // Instantiate already carries the component that GetComponent reads below.
            firstItem.AddComponent<StoreItem>();

            List<ShopData> shopDataList = new List<ShopData>();
            // Reads rows by id from 1 to Count, so the table must key its rows with consecutive
            // ids starting at 1. Only type 3 rows are kept: ids 1 to 5 with types 3, 1, 3, 3, 2
            // give three slots.
            for (int i = 1; i <= Manage.getTable<ShopData>().table.Count; i++)
            {
                if (Manage.getTable<ShopData>().getData(i).type.Equals(3))
                {
                    shopDataList.Add(Manage.getTable<ShopData>().getData(i));
                }
            }

            for (int i = 0; i < shopDataList.Count; i++)
            {
                GameObject go = null;
                // The first row reuses the template already in the layout, and later rows clone it
                // under content. Passing false keeps each clone's local layout rather than its
                // world position.
                if (i == 0)
                {
                    go = firstItem;
                }
                else
                {
                    go = GameObject.Instantiate(firstItem);
                    go.transform.SetParent(content, false);
                }
                StoreItem item = go.GetComponent<StoreItem>();
                item.init(shopDataList[i], lockTheSkin, onPurchaseFailed);
                itemList.Add(item);
            }
            // Registered only inside the one-time build, so the listener is added once however
            // often show runs.
            EventManage.Manage.AddEventListener(EventKey.UnlockTheSkin, onLockTheSkin);
        }

        // The video button is offered only while an ad is ready, and this is rechecked on every
        // open.
        moveGo.SetActive(GameManage.Interface.IsRewardVideoAdLoaded);
        payFailed.SetActive(false);
        // Every slot was built from a type 3 row, so this makes all of them visible.
        switchGoods(3);

        gameObject.SetActive(true);
    }

    void switchGoods(int type)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].showItem(type);
        }
    }

    /// <summary>
    /// Passed to each slot and called after a paid purchase with the bought skin's resource id.
    /// </summary>
    void lockTheSkin(int skinId)
    {

        // The mask covers the store while the closing animation plays.
        mask.SetActive(true);

        WindowManage.Manage.playFinishAnimation(anim, "Store", () =>
        {

            // Registers how the store reopens when the player comes back: unmasked, with the
            // failure notice hidden.
            WindowManage.Manage.addPreviousLayer(() =>
            {
                mask.SetActive(false);
                payFailed.SetActive(false);
                gameObject.SetActive(true);
            });

            // Raised before the store is hidden, because onLockTheSkin ignores the event once the
            // store is inactive.
            EventManage.Manage.InvokeEvent(EventKey.UnlockTheSkin, skinId);

            gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// Refreshes every slot for the given skin id. The bought skin's slot turns from locked to
    /// owned, and each owned slot is equipped only if its id matches. For example, buying 5 while 2
    /// is equipped leaves 5 equipped and 2 merely owned.
    /// </summary>
    void onLockTheSkin(object obj)
    {
        // The event payload must be a boxed int, or this cast throws.
        int skinId = (int)obj;
        if (gameObject.activeSelf)
        {
            for(int i = 0; i < itemList.Count; i++)
            {
                itemList[i].upDateState(skinId);
            }
        }
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        WindowManage.Manage.playFinishAnimation(anim, "Store", () =>
        {
            WindowManage.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        });
    }

    public void btnCallBack_Move()
    {
        // Hidden at once so the button can't start a second ad, and it returns only when show runs
        // again.
        moveGo.SetActive(false);
        if (GameManage.Interface.IsRewardVideoAdLoaded)
        {
            AdMgr.Instance.ShowRewardVideoAd(watchMoveResulit);
        }
    }

    /// <summary>
    /// Does nothing when the result is false, which leaves the store open with the video button
    /// hidden.
    /// </summary>
    void watchMoveResulit(bool resulit)
    {
        if (resulit)
        {
            // The 50 gems granted here match the amount passed to the gift popup below.
            User.Mange.changeGem(50);
            WindowManage.Manage.playFinishAnimation(anim, "Store", () =>
            {
                WindowManage.Manage.addPreviousLayer(() =>
                {
                    mask.SetActive(false);
                    gameObject.SetActive(true);
                });
                payFailed.SetActive(false);
                shouGiftUI.show(50, true);
                gameObject.SetActive(false);
            });
        }
    }


    void onPurchaseFailed()
    {
        // Plays the failure clip on the store's own Animation, which is the only reaction to too
        // few gems.
        anim.Play("failedAnimation");
    }

}

public class StoreItem : MonoBehaviour
{

    /// <summary>
    /// Values start at 1, and every slot enters as NotUnlock in init.
    /// </summary>
    enum StoreItemState { NotUnlock = 1, Unlock = 2, Equip = 3}

    GameObject unlock, notUnlock;
    Transform iconTm;
    Toggle ballTg;
    GameObject graphic;
    ShopData data;

    StoreItemState _state;
    /// <summary>
    /// Setting the state also switches the Unlock and NotUnlock child objects. Equip also makes
    /// this slot's skin the player's skin.
    /// </summary>
    StoreItemState State
    {
        get
        {
            return _state;
        }
        set
        {
            switch (value)
            {
                case StoreItemState.Equip:
                    notUnlock.SetActive(false);
                    unlock.SetActive(true);
                    // Skips the change event and the save when the skin is already in use, so
                    // re-equipping the current skin raises nothing.
                    if (!User.Mange.UseSkin.Equals(data.resource))
                    {
                        EventManage.Manage.InvokeEvent(EventKey.PlayChangeSkin, data.resource);
                        User.Mange.UseSkin = data.resource;
                    }
                    break;
                case StoreItemState.NotUnlock:
                    notUnlock.SetActive(true);
                    unlock.SetActive(false);
                    break;
                case StoreItemState.Unlock:
                    notUnlock.SetActive(false);
                    unlock.SetActive(true);
                    break;
            }
            this._state = value;
        }
    }

    Action<int> actionCallBack;
    Action purchaseFailedCallBack;
    /// <summary>
    /// Must run once before the slot is used, because it caches child objects by fixed path. The
    /// prefab needs Unlock, NotUnlock, Unlock/Icon, Unlock/BallTg and a NotUnlock/Image/Text price
    /// label, and the toggle's first child serves as its check graphic.
    /// </summary>
    public void init(ShopData data, Action<int> actionCallBack, Action payFailedCallBack)
    {
        unlock = transform.Find("Unlock").gameObject;
        notUnlock = transform.Find("NotUnlock").gameObject;
        iconTm = transform.Find("Unlock/Icon");
        Image iconImg = iconTm.GetComponent<Image>();
        ballTg = transform.Find("Unlock/BallTg").GetComponent<Toggle>();
        graphic = ballTg.transform.GetChild(0).gameObject;
        ballTg.gameObject.SetActive(true);
        ballTg.onValueChanged.AddListener(onValueChanged_tg);
        Button notUnlock_btn = notUnlock.GetComponent<Button>();
        notUnlock_btn.onClick.AddListener(btnCallBack_Buy);
        Text priceTxt = notUnlock.transform.Find("Image/Text").GetComponent<Text>();
        priceTxt.text = data.ItemPrice + string.Empty;
        // Loads the icon by resource id: resource 7 reads Ball/Sprite/Ball_7.
        iconImg.sprite = Resources.Load<Sprite>(string.Format("Ball/Sprite/Ball_{0:D}", data.resource));
        iconImg.SetNativeSize();
        this.data = data;
        this.actionCallBack = actionCallBack;
        this.purchaseFailedCallBack = payFailedCallBack;

        // Starting at NotUnlock makes upDateState check ownership before it matches the slot to
        // the equipped skin.
        State = StoreItemState.NotUnlock;
        upDateState(User.Mange.UseSkin);
    }

    /// <summary>
    /// The check graphic follows the toggle. Turning on equips the skin, and turning off drops the
    /// slot back to merely owned.
    /// </summary>
    void onValueChanged_tg(bool arg0)
    {
        graphic.SetActive(arg0);
        if (arg0)
        {
            SoundManager.Manage.playEffectById((int)SoundClip.Button);
            State = StoreItemState.Equip;
        }
        else
        {
            State = StoreItemState.Unlock;

        }
    }

    void btnCallBack_Buy()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        bool resulit = false;
        // With 120 gems and a price of 100, this adds the skin, leaves 20 gems and calls back with
        // the skin id. With 80 gems it runs the failure callback instead.
        if (User.Mange.Gem >= data.ItemPrice)
        {
            // The skin joins the owned list before the callback, so the refresh that the callback
            // triggers finds the slot owned.
            User.Mange.addSkin(data.resource);
            User.Mange.changeGem(-(int)data.ItemPrice);
            resulit = true;
            if (actionCallBack != null)
            {
                actionCallBack(data.resource);
            }
        }else if(purchaseFailedCallBack != null)
        {
            purchaseFailedCallBack();
        }
        // Logged for both outcomes, with the resource id as text.
        GA_Ctrl.click_SkinBuy(data.resource + string.Empty, resulit);
    }

    public void showItem(int type)
    {
        gameObject.SetActive(type.Equals(data.type));
    }

    public void upDateState(int skinId)
    {
        // Only locked slots recheck ownership, so an owned or equipped slot never returns to
        // locked here.
        if (State.Equals(StoreItemState.NotUnlock))
        {
            bool isLock = false;
            for (int i = 0; i < User.Mange.UserSkinArray.Length; i++)
            {
                if (User.Mange.UserSkinArray[i].Equals(data.resource))
                {
                    isLock = true;
                    break;
                }
            }
            if (isLock)
            {
                State = StoreItemState.Unlock;
            }
            else
            {
                State = StoreItemState.NotUnlock;
            }
        }

        if (!State.Equals(StoreItemState.NotUnlock))
        {
            bool resulit = skinId == data.resource;
            // Setting isOn raises onValueChanged only when the value changes, so the handler is
            // called directly only when it does not.
            if (ballTg.isOn != resulit)
                ballTg.isOn = resulit;
            else
                onValueChanged_tg(resulit);
        }
    }

    private void LateUpdate()
    {
        if (State.Equals(StoreItemState.Equip))
        {
            // Turns the equipped icon by one degree per frame, so its speed follows the frame
            // rate.
            iconTm.Rotate(-transform.forward);
        }
    }
}
