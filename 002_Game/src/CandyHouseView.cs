/*
 * Runs the candy house activity panel. OnShow loads gift, reward and charge config plus the end
 * time from CandyHouseModel, splits the tip text, and calls UpdateView. UpdateView reads the
 * player's candy house data, refreshes the counters and sizes the shop list. Shop rows open
 * CommonItemBuyView with an ItemBuyInfo, while signing in and buying gifts send CandyHouseReq
 * operations through CandyHouseModule. A 0.5-second timer, started and stopped together with the
 * event listeners, updates two countdowns, and the CandyInfo event re-runs UpdateView.
 */
using Google.Protobuf.Collections;
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.AI;
using Module.Guild;

public class CandyHouseView : UIPanelBase
{
    private MidCandyHouseView _uiMid;
    private List<CandyGiftMeta> _giftMetaList;
    private List<CandyRewardMeta> _rewardMetaList;
    private CandyChargeMeta _chargeMeta;
    /// <summary>
    /// Server time in seconds. OnTimer compares it with TimeManager.ServerTimeSecInt.
    /// </summary>
    private int _actEnd;  //糖果屋结束时间
    /// <summary>
    /// Set to one day (86400 seconds) before _actEnd.
    /// </summary>
    private int _candyGetEnd;  //糖果屋获得结束时间
    /// <summary>
    /// The text before the last '|' feeds tipList, and the last part goes to labTip_1.
    /// </summary>
    private string[] _tips;
    /// <summary>
    /// Stays null until UpdateView fetches it. OnClickSign checks for null.
    /// </summary>
    private CandyHouseData _candyHouseData;
    private Timer _timer;

	public override void OnInitUIMid()
	{
		_uiMid = new MidCandyHouseView(view);
	}

	public override void OnCreate(object obj = null)
	{
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        InitBackImg(_uiMid.bg, "UI/AABigPic/candyHouseBg.png");

        _uiMid.btnTips.onClick.Set(() =>
        {
            ToolManager.Instance.ShowInterfaceHelpById("candy_tips");
        });
        _uiMid.giftList.itemRenderer = ItemRendererGiftList;
        _uiMid.tipList.itemRenderer = ItemRendererTipList;
        _uiMid.shopList.itemRenderer = ItemRendererShopList;
        _uiMid.btnSign.onClick.Set(OnClickSign);
       // The gift tab button is hidden.
       _uiMid.tabList.GetChild("tabGift").asButton.visible = false;
        InitMoneyBar(_uiMid.moneybar);
        //Red
        RedManager.Instance.AddObjectBind(_uiMid.tabList.GetChildAt(0).asCom, 56, 20, 0);
        RedManager.Instance.AddObjectBind(_uiMid.tabList.GetChildAt(2).asCom, 57, 20, 0);
    }
    public override void OnDestroy()
    {
        // The bindings are removed before base.OnDestroy runs.
        RedManager.Instance.RemoveObjectBind(_uiMid.tabList.GetChildAt(0).asCom);
        RedManager.Instance.RemoveObjectBind(_uiMid.tabList.GetChildAt(2).asCom);
        base.OnDestroy();
    }
    private void OnClickSign(EventContext context)
    {
        // Sign-in is sent only when data exists and signInState is 0.
        if (_candyHouseData == null || _candyHouseData.signInState != 0)
            return;

   
        Singleton<CandyHouseModule>.Instance.SendCandyHouseReq((int)CandyOpType.Sign, 0, 0);
    }

    private void ItemRendererShopList(int index, FairyGUI.GObject item)
    {
        GComponent comp = (GComponent)item;
        CommonItemCom comItem = (comp.GetChild("itemCom").asCom as CommonItemCom);
        Controller ctLimit = comp.GetController("ctLimit");
        CommonScrollingTextCom labName = (comp.GetChild("labName").asCom as CommonScrollingTextCom);
        GTextField labLimitCount = comp.GetChild("labLimitCount").asTextField;
        GButton btnExchange = comp.GetChild("btnExchange").asButton;
        GLabel comCost = btnExchange.GetChild("comBuyCost").asCom.GetChild("comItemCount").asLabel;

        CandyRewardMeta meta = _rewardMetaList[index];
        comItem.SetData(meta.Award, true, false);
        comItem.AddClickShowTip();
        var itemMeta = DaoManager.Instance.Query(DBName.ItemDB, meta.Award.itemId) as ItemMeta;
        var strname = itemMeta.Name;
        // A count of 5 appends "x5" directly after the item name.
        if (meta.Award.itemCount > 0)
            strname = string.Format("{0}x{1}", strname, meta.Award.itemCount);
        labName.SetData(strname);
        int buyedNum = Singleton<CandyHouseModel>.Instance.GetCndyRewardBuyNum(meta.ID); //已买次数
        //限购
        if (EnumLimitBuyType.DayLimit == meta.State)
        {
            ctLimit.selectedIndex = 3;
            string str = LanguageManager.GetFormat("ShopLimit_3", meta.CurrentLimitNum - buyedNum, meta.CurrentLimitNum);
            labLimitCount.text = str;
        }
        else if (EnumLimitBuyType.WeekLimit == meta.State)
        {
            ctLimit.selectedIndex = 1;
            string str = LanguageManager.GetFormat("ShopLimit_1", meta.CurrentLimitNum - buyedNum, meta.CurrentLimitNum);
            labLimitCount.text = str;
        }
        else
        {
            ctLimit.selectedIndex = 0;
            labLimitCount.text = "";
        }

        // Enabled for NoLimit, or while purchases differ from the limit. A limit of 5 with 5
        // bought disables the button.
        btnExchange.enabled = meta.State == EnumLimitBuyType.NoLimit || meta.CurrentLimitNum != buyedNum;
        // The row index is stored on the button so that OnClickBuy can find the meta.
        btnExchange.data = index;
        btnExchange.onClick.Set(OnClickBuy);
        btnExchange.title = meta.Cost.itemCount.ToString();
        long candyHouseCount = Singleton<CandyHouseModel>.Instance.GetCandyNum(); //糖果
        comCost.text = meta.Cost.itemCount.ToString();
        comCost.icon = ToolManager.Instance.GetItemIconById(meta.Cost.itemId);
    }
    private void OnClickBuy(EventContext context)
    {
        // Reads the row index stored in btnExchange.data by ItemRendererShopList.
        int index = (int)(context.sender as GButton).data;
        CandyRewardMeta meta = _rewardMetaList[index];


        // The row's limit type is mapped for the buy view: DayLimit passes TotalLimit, WeekLimit
        // passes DayLimit, and anything else passes NoLimit.
        EnumLimitBuyType type = EnumLimitBuyType.NoLimit;

        if (EnumLimitBuyType.DayLimit == meta.State)
        {
            type = EnumLimitBuyType.TotalLimit;
        }
        else if (EnumLimitBuyType.WeekLimit == meta.State)
        {
            type = EnumLimitBuyType.DayLimit;
        }

        ItemBuyInfo data = new ItemBuyInfo();
        data.limitType = type;
        data.maxNum = meta.CurrentLimitNum;
        data.shopType = ShopType.CandyHouse;
        data.currencyId = meta.Cost.itemId;
        data.price = meta.Cost.itemCount;
        data.goodsItemId = meta.Award.itemId;
        data.hasBuyNum = Singleton<CandyHouseModel>.Instance.GetCndyRewardBuyNum(meta.ID);   //已买次数
        data.shopId = meta.ID;
        data.goodsItemCount = meta.Award.itemCount;
        // The buy itself is left to CommonItemBuyView, which receives the ItemBuyInfo filled
        // above.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, 0, true, data);
    }

    private void ItemRendererTipList(int index, FairyGUI.GObject item)
    {
        GComponent comp = (GComponent)item;
        string str = _tips[index];
        comp.GetChild("content").asTextField.text = str;
    }

    private void ItemRendererGiftList(int index, FairyGUI.GObject item)
    {
        GComponent comp = (GComponent)item;
        CommonPrizeCom comPrizeCom = (comp.GetChild("prizeList").asCom as CommonPrizeCom);
        GLoader bg = comp.GetChild("bg").asLoader;
        GTextField count = comp.GetChild("count").asTextField;
        GButton btnBuy = comp.GetChild("btnBuy").asButton;

        CandyGiftMeta meta = _giftMetaList[index];
        comPrizeCom.SetData(meta.Item);
        bg.url = "UI/Activity/lb_00.png";  //暂时没有传图

        int buyedNum = Singleton<CandyHouseModel>.Instance.GetCndyGidftBuyNum(meta.ID); //已买次数
        // The language key is built from the enum's integer value, for example a value of 3 gives
        // "ShopLimit_3". The text stays empty for NoLimit.
        string str = LanguageManager.GetFormat(string.Format("ShopLimit_{0}", (int)meta.State), meta.CurrentLimitNum - buyedNum, meta.CurrentLimitNum);
        count.text = meta.State == EnumLimitBuyType.NoLimit ? "" : str;
        // Disabled on the activity's last day or when the limit has been reached.
        btnBuy.enabled = !Singleton<CandyHouseModel>.Instance.CheckLastDay() && (meta.State == EnumLimitBuyType.NoLimit || meta.CurrentLimitNum != buyedNum);
        btnBuy.data = index;
        btnBuy.onClick.Set(OnClickGiftBuy);
        // The price is shown with the diamond icon and meta.Cost as its title.
        btnBuy.icon = ToolManager.Instance.GetItemIconById((int)AttributeEnum.DIAMOND);
        btnBuy.title = meta.Cost.ToString();
    }
    private void OnClickGiftBuy(EventContext context)
    {
        int index = (int)(context.sender as GButton).data;
        CandyGiftMeta meta = _giftMetaList[index];
        // Sends the Gift operation with the gift's ID. No confirm or item check happens in this
        // view.
        Singleton<CandyHouseModule>.Instance.SendCandyHouseReq((int)CandyOpType.Gift, meta.ID, 0);
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        _giftMetaList = Singleton<CandyHouseModel>.Instance.GetCandyGift();
        _rewardMetaList = Singleton<CandyHouseModel>.Instance.GetCandyReward();
        _chargeMeta = Singleton<CandyHouseModel>.Instance.GetCandyCharge();
        _actEnd = Singleton<CandyHouseModel>.Instance.GetEndTime();
        _candyGetEnd = _actEnd - 86400;
        _tips = _chargeMeta.Tips.Split('|');
        // The last tip is left out of the list because labTip_1 shows it, so "a|b|c" gives list
        // rows a and b and the label c.
        _uiMid.tipList.numItems = _tips.Length - 1;
        _uiMid.labTip_1.GetController("ctrlType").selectedIndex = 0;
        _uiMid.labTip_1.GetChild("title").asTextField.text = _tips[_tips.Length - 1];
        UpdateView();
    }

    private void UpdateView()
    {
        // While this is null the candy box is not refreshed, but the shop list and candy count
        // still update.
        _candyHouseData = Singleton<CandyHouseModel>.Instance.GetCandyHouseData();
        if (null != _candyHouseData)
        {
            UodateCandyBox();
        }
        // An empty reward list sets 0 rows.
        if (_rewardMetaList.Count > 0)
        {
            _uiMid.shopList.numItems = _rewardMetaList.Count;
        }
        else
        {
            _uiMid.shopList.numItems = 0;
        }

        _uiMid.labCount.GetController("ctrlType").selectedIndex = 1;
        _uiMid.labCount.GetChild("txtCount").asTextField.text = Singleton<CandyHouseModel>.Instance.GetCandyNum().ToString();
    }

    /// <summary>
    /// 刷新糖果数据
    /// </summary>
    private void UodateCandyBox()
    {
        long candyHouseCount = Singleton<CandyHouseModel>.Instance.GetCandyNum();

        // On the last day the counters switch to ctrlType 2, and sign-in and its red dot are
        // turned off.
        if (Singleton<CandyHouseModel>.Instance.CheckLastDay())
        {
            _uiMid.consumeCount.GetController("ctrlType").selectedIndex = 2;
            _uiMid.rechargeCount.GetController("ctrlType").selectedIndex = 2;
            _uiMid.btnSign.GetChild("red").visible = false;
            _uiMid.btnSign.enabled = false;
            _uiMid.tipGroup.visible = false;
        }
        else
        {
            _uiMid.consumeCount.GetController("ctrlType").selectedIndex = 1;
            _uiMid.rechargeCount.GetController("ctrlType").selectedIndex = 1;
            // Shows progress as gained/limit, such as "3/10", for candy from spending and from
            // recharge.
            _uiMid.consumeCount.GetChild("txtCount").asTextField.text = string.Format("{0}/{1}", _candyHouseData.cosGetCandyNum, _chargeMeta.LimitCount);
            _uiMid.rechargeCount.GetChild("txtCount").asTextField.text = string.Format("{0}/{1}", _candyHouseData.rechargeGetCandyNum, _chargeMeta.RechargeLimitCount);
            // Sign-in is enabled only while signInState is 0, and the red dot follows the enabled
            // state.
            _uiMid.btnSign.enabled = _candyHouseData.signInState == 0;
            _uiMid.btnSign.GetChild("red").visible = _uiMid.btnSign.enabled;
            _uiMid.tipGroup.visible = true;
            ItemMeta itemMeta = DaoManager.Instance.Query(DBName.ItemDB, _chargeMeta.CheckRewardItemId) as ItemMeta;
            _uiMid.tip.text = string.Format(LanguageManager.Get("CandyHouse_1"), itemMeta.IconId, _chargeMeta.CheckRewardItemCount);
        }
        _uiMid.hasCount.GetController("ctrlType").selectedIndex = 1;
        _uiMid.hasCount.GetChild("txtCount").asTextField.text = candyHouseCount.ToString();
    }
    
    private void StartTimer()
    {
        // The old timer is stopped first, so repeated calls never leave two timers running.
        StopTimer();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.5f, OnTimer);
    }
    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    private void OnTimer(float             left,             bool             isEnd)
    {
        // A non-positive end time leaves both labels unchanged.
        if (_actEnd <= 0)
        {
            return;
        }
        // Shows the countdown while time remains, otherwise the DailyActivity_2 text.
        if (_actEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.time.text = Singleton<TimeManager>.Instance.GetCountdownTime(_actEnd);
        }
        else
        {
            _uiMid.time.text = LanguageManager.Get("DailyActivity_2");
        }
        // The same rule applies to the candy-gain deadline one day earlier.
        if (_candyGetEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.time2.text = Singleton<TimeManager>.Instance.GetCountdownTime(_candyGetEnd);
        }
        else
        {
            _uiMid.time2.text = LanguageManager.Get("DailyActivity_2");
        }
    }

    private void OnCandyInfo(object obj)
    {
        UpdateView();//刷新公告面板
    }
    public override void OnAddUIListener()
    {
        // The timer runs only between OnAddUIListener and OnRemoveUIListener, which stops it.
        StartTimer();
        AddListener(UIEventType.CandyInfo, OnCandyInfo);
    }
    public override void OnRemoveUIListener()
    {
        StopTimer();
        RemoveListener(UIEventType.CandyInfo, OnCandyInfo);
    }
}
