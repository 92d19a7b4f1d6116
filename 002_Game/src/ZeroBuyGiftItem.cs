/*
 * Shows one gift entry whose reward rows, buy button and countdown all follow a single gift state.
 * OnCreate caches the children and wires the list renderer and click handler. SetData stores the
 * meta, gets the state from ZeroBuyModel, sets texts and controllers, then sizes the reward list.
 * Clicks send a buy or fetch request through ZeroBuyModule depending on the state, and a timer
 * changes CanGetLater to CanGetNow once its end time passes.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;

public class ZeroBuyGiftItem : UIViewBase
{
    private GTextField _txtName;
    private GButton _btnBuy;
    private GTextField _txtPrice;
    private GList _listReward;
    private GLoader _imgShow;
    private Controller _ctState;
    private Controller _buyState;
    private GTextField _txtCountDown;
    private GTextField _txtRewardDay;
    private GLoader _loaderMoney;
    private GTextField _txtMoney;
    private GImage _imgRed;
    /// <summary>
    /// _meta, _itemInfos and _giftState are set in SetData and read by the renderer, the click
    /// handler and the timer, so SetData must run first.
    /// </summary>
    private ZeroGiftMeta _meta;
    /// <summary>
    /// Server time in seconds at which OnTimer switches the gift to CanGetNow.
    /// </summary>
    private int _endTime;
    private Timer _timer;
    private EnumZeroGiftState _giftState;
    private List<ItemInfo> _itemInfos;

    public override void OnCreate(object obj = null)
    {
        _txtName = view.GetChild("txtName").asTextField;
        _btnBuy = view.GetChild("btnBuy").asButton;
        // txtPrice, ctState and imgRed are looked up inside the buy button, not in the item view.
        _txtPrice = _btnBuy.GetChild("txtPrice").asTextField;
        _listReward = view.GetChild("listReward").asList;
        _listReward.itemRenderer = OnRewardItemRender;
        _imgShow = view.GetChild("imgShow").asLoader;
        _ctState = _btnBuy.GetController("ctState");
        _buyState = view.GetController("buyState");
        _txtCountDown = view.GetChild("txtCountDown").asTextField;
        _txtRewardDay = view.GetChild("txtRewardDay").asTextField;
        _loaderMoney = view.GetChild("loaderMoney").asLoader;
        _txtMoney = view.GetChild("txtMoney").asTextField;
        _imgRed = _btnBuy.GetChild("imgRed").asImage;
        _btnBuy.onClick.Set(OnClickBuy);
    }

    /// <summary>
    /// Rows map onto _itemInfos by index. Each row's ctState shows page 0 while the gift is NotBuy
    /// or OutDate, and page 1 otherwise.
    /// </summary>
    private void OnRewardItemRender(int index, GObject item)
    {
        var com = (GComponent)item;
        var ct = com.GetController("ctState");
        var itemCom = com.GetChild("comItem").asCom as CommonItemCom;
        var info = _itemInfos[index];
        itemCom.SetData(info.itemId, info.itemCount, info.itemBind);
        itemCom.AddClickShowTip();
        var notOwned = _giftState == EnumZeroGiftState.NotBuy || _giftState == EnumZeroGiftState.OutDate;
        ct.selectedIndex = notOwned ? 0 : 1;
    }

    private void OnClickBuy(EventContext context)
    {
        // Cost has the form itemId:count, so "3:500" checks for 500 of item 3. The buy request is
        // sent from CheckItemCount's callback rather than directly.
        if (_giftState == EnumZeroGiftState.NotBuy)
        {
            var content = _meta.Cost.Split(":");
            Singleton<ItemModel>.Instance.CheckItemCount(int.Parse(content[0]), int.Parse(content[1]), () =>
            {
                Singleton<ZeroBuyModule>.Instance.SendBuyReq(_meta.ID);
            });
        }
        else if (_giftState == EnumZeroGiftState.CanGetNow)
        {
            // Every other state does nothing here; SetData disables the button for CanGetLater,
            // HasGet and OutDate.
            Singleton<ZeroBuyModule>.Instance.SendFetchReq(_meta.ID);
        }
    }

    public void SetData(ZeroGiftMeta meta)
    {
        _meta = meta;
        _itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Reward, "|", ":");
        _txtName.text = _meta.GiftName;
        _imgShow.url = _meta.DisplayPict;
        var (state, buyInfo) = Singleton<ZeroBuyModel>.Instance.GetGiftState(_meta);
        _giftState = state;
        // These lines reset the button before the switch, so an item reused for another gift keeps
        // no old price page, disabled state or red dot.
        _ctState.selectedIndex = 1;
        _btnBuy.enabled = true;
        _imgRed.visible = false;
        // _buyState pages are 0 for NotBuy, 1 for CanGetLater and 2 for the other three states.
        switch (state)
        {
            case EnumZeroGiftState.NotBuy:
                var content = _meta.Cost.Split(":");
                _txtMoney.text = content[1];
                _buyState.selectedIndex = 0;
                _txtRewardDay.text = LanguageManager.GetFormat("ZeroBuy_3", _meta.ReturnTime / 24);
                _loaderMoney.url = Singleton<ToolManager>.Instance.GetItemIconById(int.Parse(content[0]));
                _ctState.selectedIndex = 0;
                _btnBuy.icon = _loaderMoney.url;
                _txtPrice.text = content[1];
                break;
            case EnumZeroGiftState.CanGetNow:
                _btnBuy.title = LanguageManager.Get("ZeroBuy_4");
                _buyState.selectedIndex = 2;
                _imgRed.visible = true;
                break;
            case EnumZeroGiftState.CanGetLater:
                _btnBuy.enabled = false;
                _btnBuy.title = LanguageManager.Get("ZeroBuy_7");
                _buyState.selectedIndex = 1;
                _endTime = buyInfo.ReturnYBTime;
                StartTimer();
                break;
            case EnumZeroGiftState.HasGet:
                _btnBuy.enabled = false;
                _btnBuy.title = LanguageManager.Get("ZeroBuy_5");
                _buyState.selectedIndex = 2;
                break;
            case EnumZeroGiftState.OutDate:
                _btnBuy.enabled = false;
                _btnBuy.title = LanguageManager.Get("ZeroBuy_6");
                _buyState.selectedIndex = 2;
                break;
        }

        // Set last, once _giftState and _itemInfos are current, because setting numItems renders
        // the rows through OnRewardItemRender.
        _listReward.numItems = _itemInfos.Count;
    }

    private void StartTimer()
    {
        StopTimer();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // With _endTime 1000 and server time 990, the remainder is 10, so the countdown is shown.
        // From 1000 on, the else branch runs.
        if (_endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _txtCountDown.text = Singleton<TimeManager>.Instance.GetCountdownTime(_endTime);
        }
        else
        {
            // The state check makes the switch happen only once, and later ticks change nothing.
            // The button title and red dot stay as SetData set them.
            if (_giftState == EnumZeroGiftState.CanGetLater)
            {
                _buyState.selectedIndex = 2;
                _btnBuy.enabled = true;
                _giftState = EnumZeroGiftState.CanGetNow;
            }
        }
    }

    /// <summary>
    /// Does nothing when no timer is running. Clearing _timer makes a second call a no-op.
    /// </summary>
    public void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
}
