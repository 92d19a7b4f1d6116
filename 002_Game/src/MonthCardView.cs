/*
 * Shows one of two card offers (card type 1 or 2), chosen by the function id passed to OnShow,
 * which then loads that card's config row, price and reward lists. The list renderers draw the
 * reward and daily items and store each row's index in item.data, and the click handlers read it
 * back to open item tips. RefreshPage sets the status controller from RechargeModule's card info.
 * It also runs on CHARGE_MONTHCARD_REFRESH while listeners are attached. The buy and claim buttons
 * read cfgMonthCard and monthCardType, so they depend on OnShow having run first.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class MonthCardView : UIPanelBase
{
    private MidMonthCardView _uiMid;
    /// <summary>
    /// Card type 1 or 2, set together with cfgMonthCard in OnShow; it keys the card info lookup and
    /// is the value sent when claiming.
    /// </summary>
    private int monthCardType = 1;
    private MonthAwardMeta cfgMonthCard;
    private List<ItemInfo> rewardItems;
    private List<ItemInfo> dailyItems;

    public override void OnInitUIMid()
    {
        _uiMid = new MidMonthCardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnBuy.onClick.Set(OnBtnBuyClick);
        _uiMid.btnGetReward.onClick.Set(OnBtnGetRewardCilck);
        _uiMid.rewardList.itemRenderer = OnRewardListRender;
        _uiMid.rewardList.onClickItem.Set(OnClickRewardItem);
        _uiMid.dailyList.itemRenderer = OnDailyListRender;
        _uiMid.dailyList.onClickItem.Set(OnClickDailyItem);
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGetReward, true, 22f, 0f);
    }

    private void OnClickDailyItem(EventContext context)
    {
        var listItem = context.data as GObject;
        // This is the index OnDailyListRender stored in item.data, so it points into dailyItems.
        var index = (int)listItem.data;
        Singleton<ToolManager>.Instance.ShowItemTip(dailyItems[index].itemId);
    }

    private void OnClickRewardItem(EventContext context)
    {
        var listItem = context.data as GObject;
        var index = (int)listItem.data;
        Singleton<ToolManager>.Instance.ShowItemTip(rewardItems[index].itemId);
    }

    private void OnDailyListRender(int index, GObject item)
    {
        item.data = index;
        var itemGCom = item as GComponent;
        var iconImage = itemGCom.GetChild("getLoader").asLoader;
        iconImage.icon = Singleton<ToolManager>.Instance.GetItemIconById(dailyItems[index].itemId);
        var textField = itemGCom.GetChild("textGetPerDay").asTextField;
        textField.text = dailyItems[index].itemCount.ToString();
    }

    private void OnRewardListRender(int index, GObject item)
    {
        item.data = index;
        var itemGCom = item as GComponent;
        var iconImage = itemGCom.GetChild("getLoader").asLoader;
        iconImage.icon = Singleton<ToolManager>.Instance.GetItemIconById(rewardItems[index].itemId);
        var textField = itemGCom.GetChild("textGetPerDay").asTextField;
        textField.text = rewardItems[index].itemCount.ToString();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // obj must be a boxed EnumFunctionId, because unboxing null or another type throws. Any id
        // other than MonthCard, such as BigMonthCard from the activity container, selects config
        // row 2 and card type 2.
        var funcId = (EnumFunctionId)obj;
        if (funcId == EnumFunctionId.MonthCard)
        {
            //月卡
            cfgMonthCard = Singleton<DaoManager>.Instance.Query(DBName.MonthAwardDB, 1) as MonthAwardMeta;
            monthCardType = 1;
        }
        else
        {
            cfgMonthCard = Singleton<DaoManager>.Instance.Query(DBName.MonthAwardDB, 2) as MonthAwardMeta;
            monthCardType = 2;
        }

        // The config's RechargeID keys the RechargeDB row whose RmbNum becomes the buy button
        // price.
        var chargeInfo =
            Singleton<DaoManager>.Instance.Query(DBName.RechargeDB, cfgMonthCard.RechargeID) as RechargeMeta;

        _uiMid.btnBuy.title = string.Format(LanguageManager.Get("MonthReward_2"), GlobalVar.MONEY_SYMBOL,
            chargeInfo.RmbNum);
        rewardItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cfgMonthCard.Award);
        dailyItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cfgMonthCard.DayAward);
        // Setting numItems makes each list call its renderer, so both item lists have to be
        // assigned before this.
        _uiMid.rewardList.numItems = rewardItems.Count;
        _uiMid.dailyList.numItems = dailyItems.Count;
        // Reads the first reward item, so Award must parse to at least one entry.
        _uiMid.moneyText.text = rewardItems[0].itemCount.ToString();
        RefreshPage();
        if (funcId == EnumFunctionId.MonthCard)
            Singleton<RedManager>.Instance.UpdateRedType(EnumRedPointType.MonthCard);
        else
            Singleton<RedManager>.Instance.UpdateRedType(EnumRedPointType.WeekCard);
    }

    public void RefreshPage(object obj = null)
    {
        // obj is ignored so this method can serve as the event listener. With no card info or a
        // negative Expire, the status page stays as it was; Expire 0 selects page 0.
        var cardInfo = Singleton<RechargeModule>.Instance.GetMonthOrWeekCardInfo(monthCardType);
        if (cardInfo != null)
        {
            if (cardInfo.Expire == 0)
            {
                _uiMid.cStatus.selectedIndex = 0;
            }
            else
            if (cardInfo.Expire > 0)
            {
                var serverTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
                // Whole days left, truncated: an Expire 200000 s after server time gives 200000 /
                // 86400 = 2.
                var day = (int)(((long)cardInfo.Expire - serverTime) / (24 * 60 * 60));
                _uiMid.textExpireTime.SetVar("dayNum", day.ToString()).FlushVars();
                if (cardInfo.ValidToday == 0)
                {
                    //可领取
                    _uiMid.cStatus.selectedIndex = 1;
                }
                else
                {
                    //已领取
                    _uiMid.cStatus.selectedIndex = 2;
                }
            }
        }
    }

    public void OnBtnBuyClick()
    {
        // Buys the month-card recharge row whose TuIdx equals the config's RechargeID, and the
        // list is filtered by MonthCard for both card types. If there is no match, or
        // RechargeModule says the product cannot be bought now, the click has no effect.
        var rechargeId = cfgMonthCard.RechargeID;
        var rechargeMetaList = (Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB) as RechargeDao)
            .GetDataByType(EnumProductType.MonthCard);
        if (rechargeMetaList.Count > 0)
        {
            for (int i = 0; i < rechargeMetaList.Count; i++)
            {
                if (rechargeId == rechargeMetaList[i].TuIdx)
                {
                    var meta = rechargeMetaList[i];
                    var CardState = Singleton<RechargeModule>.Instance.IsCanRechargeForTimestap(meta.TuIdx);
                    if (!CardState)
                    {
                        //不可购买
                        break;
                    }

                    Singleton<ToolManager>.Instance.Recharge(rechargeMetaList[i]);
                    break;
                }
            }
        }
    }

    public void OnBtnGetRewardCilck()
    {
        // A daily reward with item id 99, together with a bless value at or above the current
        // limit, sends the claim through a confirmation dialog; otherwise the claim is sent at
        // once.
        var bShowTip = false;
        //判断是否需要弹出祝福消耗提示
        for (int i = 0; i < dailyItems.Count; i++)
        {
            if (dailyItems[i].itemId == 99)
            {
                bShowTip = true;
                break;
            }
        }

        if (bShowTip)
        {
            var curBlessValue = Singleton<BlessModule>.Instance.GetBlessValue();
            var limitCount = Singleton<BlessModule>.Instance.GetNowBlessLimit();

            if (curBlessValue >= limitCount)
            {
                // The first callback does nothing and the second sends the claim for
                // monthCardType.
                Singleton<ToolManager>.Instance.ShowCheck(
                    LanguageManager.Get("ToolManager_1"),
                    LanguageManager.Get("BlessUi_19"),
                    () => { },
                    () => { Singleton<RechargeModule>.Instance.SendGetMonthCardReward(monthCardType); },
                    UIParamTipCheck.CtType.OkAndCancel,
                    LanguageManager.Get("PrivilegeTips_8"),
                    LanguageManager.Get("PrivilegeTips_6"),
                    5, UIParamTipCheck.KeepType.CancelHold);
            }
            else
            {
                Singleton<RechargeModule>.Instance.SendGetMonthCardReward(monthCardType);
            }
        }
        else
        {
            Singleton<RechargeModule>.Instance.SendGetMonthCardReward(monthCardType);
        }
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.CHARGE_MONTHCARD_REFRESH, RefreshPage);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.CHARGE_MONTHCARD_REFRESH, RefreshPage);
    }
}
