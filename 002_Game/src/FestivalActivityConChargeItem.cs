/*
 * Wraps one row of the festival daily recharge list and fills it from an ActivityConChargeMeta.
 * The constructor finds the row's controller, texts, progress bar, reward list and claim button
 * and binds their handlers once. SetData then picks the row's look from the state of that day's
 * record in FestivalActivityConChargeModel. OnBtnGetClick reads the state again and sends a claim
 * request only when it is Complete.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using LitJson;
using NetCmd;
using Proto;
using UnityEngine;

public class FestivalActivityConChargeItem
{
    /// <summary>
    /// Meta from the last SetData; OnBtnGetClick casts it to ActivityConChargeMeta, so SetData must
    /// run before a click can be handled.
    /// </summary>
    private IMeta _meta;
    private int _index;
    /// <summary>
    /// Rewards parsed in SetData; the virtual reward list reads it by index, so numItems is set
    /// only after it is filled.
    /// </summary>
    private List<ItemInfo> _itemInfoList;
    private Controller _cStatus;
    private GButton _btnGet;
    private GComponent _com;
    private GList _rewardList;
    private GProgressBar _progressBar;
    private GTextField _processText;
    private GTextField _textNeedRechargeNum;

    public FestivalActivityConChargeItem(GComponent com)
    {
        _com = com;
        _cStatus = com.GetController("cStatus");
        _textNeedRechargeNum = com.GetChild("textNeedRechargeNum").asTextField;
        _rewardList = com.GetChild("rewardList").asList;
        _rewardList.itemRenderer = OnRewardListRender;
        _rewardList.SetVirtual();
        _progressBar = com.GetChild("programBar").asProgress;
        _btnGet = com.GetChild("btnGet").asButton;
        _btnGet.onClick.Set(OnBtnGetClick);
        _processText = com.GetChild("processText").asTextField;
    }

    public void SetData(int index, IMeta meta)
    {
        bool showRedDot = false;
        _itemInfoList = new List<ItemInfo>();
        _index = index;
        _meta = meta;
        ActivityConChargeMeta activityConChargeMeta = _meta as ActivityConChargeMeta;
        // Today's recharge total; it feeds the bar only in the Doing state.
        int dailyAccumlatedPayment = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        _textNeedRechargeNum.text =
            LanguageManager.GetFormat("SevenDayRecharge_1", activityConChargeMeta.Day,
                GlobalVar.MONEY_SYMBOL,
                activityConChargeMeta.Num);
        var rechargeInfo = Singleton<FestivalActivityConChargeModel>.Instance.GetDayRecharge(activityConChargeMeta.Day);
        _progressBar.max = activityConChargeMeta.Num;
        // -1 stands for no record for the day and falls through to the zero-progress branch.
        int state = -1;
        if (rechargeInfo != null) state = rechargeInfo.State;
        if (state == (int)NewSevenDayRecharge.Types.State.Received) //已领取
        {
            _cStatus.selectedIndex = 1;
            _progressBar.value = activityConChargeMeta.Num;
            _processText.text = activityConChargeMeta.Num.ToString() + "/" + activityConChargeMeta.Num.ToString();
            _btnGet.enabled = false;
        }
        else if (state == (int)NewSevenDayRecharge.Types.State.Complete) //可领取
        {
            _cStatus.selectedIndex = 2;
            _progressBar.value = activityConChargeMeta.Num;
            _processText.text = activityConChargeMeta.Num.ToString() + "/" + activityConChargeMeta.Num.ToString();
            showRedDot = true;
            _btnGet.enabled = true;
        }
        else if (state == (int)NewSevenDayRecharge.Types.State.Doing)
        {
            _cStatus.selectedIndex = 0;
            _progressBar.value = dailyAccumlatedPayment;
            // The text is clamped to 0..Num while the bar gets the raw total; with Num 60 and 80
            // paid, the text reads 60/60.
            _processText.text = Math.Clamp(dailyAccumlatedPayment, 0, activityConChargeMeta.Num) + "/" +
                                activityConChargeMeta.Num.ToString();
            _btnGet.enabled = false;
        }
        else
        {
            _cStatus.selectedIndex = 0;
            _progressBar.value = 0;
            _processText.text = 0 + "/" + activityConChargeMeta.Num.ToString();
            _btnGet.enabled = false;
        }

        // The Reward string is split into items using | and : as separators.
        _itemInfoList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(activityConChargeMeta.Reward, "|", ":");
        _rewardList.numItems = _itemInfoList.Count;
        Singleton<RedManager>.Instance.SetBtnRedPointState(_btnGet, showRedDot, 25);
    }

    private void OnBtnGetClick(EventContext context)
    {
        ActivityConChargeMeta activityConChargeMeta = _meta as ActivityConChargeMeta;
        var rechargeInfo =
            Singleton<FestivalActivityConChargeModel>.Instance.GetDayRecharge(activityConChargeMeta.Day);
        int state = -1;
        if (rechargeInfo != null) state = rechargeInfo.State;
        // The state is checked again at click time rather than relying on the button's enabled
        // flag, so only a Complete day sends SendNewGetPrize with its Day.
        if (state == (int)NewSevenDayRecharge.Types.State.Complete)
        {
            Singleton<FestivalActivityModule>.Instance.SendNewGetPrize(activityConChargeMeta.Day);
        }
    }

    private void OnRewardListRender(int index, GObject item)
    {
        ItemInfo itemInfo = _itemInfoList[index];
        (item as CommonItemCom).SetData(itemInfo.itemId, itemInfo.itemCount);
        (item as CommonItemCom).AddClickShowTip();
    }
}
