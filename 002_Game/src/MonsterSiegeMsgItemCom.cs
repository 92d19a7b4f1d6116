/*
 * Shows one monster type in the siege panel, with a type page, a grade page, a count, a refresh
 * countdown, remaining rewards and a reward list. For boss types, a toggle button sends a new
 * reward-mode bitmask to the server. SetRefreshTime(int) starts a one-second timer that redraws
 * the countdown. Near zero it schedules a request for fresh monster info. RemoveRefreshTimeCall
 * clears both, and every SetRefreshTime overload and OnHide call it first.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class MonsterSiegeMsgItemCom : GComponent
{
    public new const string URL = "ui://MonsterSiege/MonsterSiegeMsgItemCom";

    /// <summary>
    /// The order matters, because the value is used directly as the isBoss controller page: None 0,
    /// Elite 1, Boss 2.
    /// </summary>
    public enum MonsterGrade
    {
        None,
        Elite,
        Boss,
    }

    private Timer handel;
    private Controller _isBoss;
    private Controller _monsterType;
    private GTextField _rewardTime;
    private GTextField _typeName;
    private GTextField _count;
    private GTextField _refreshTime;
    private GList _rewards;
    private GButton _btnSel;


    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        _isBoss = GetController("isBoss");
        _monsterType = GetController("monsterType");

        _rewardTime = GetChild("rewardTime").asTextField;
        _typeName = GetChild("typeName").asTextField;
        _count = GetChild("count").asTextField;
        _refreshTime = GetChild("refreshTime").asTextField;
        _rewards = GetChild("rewards").asList;
        _btnSel = GetChild("btnSel").asButton;
        _btnSel.onClick.Add(OnClickSel);
        _rewards.itemRenderer = OnRewardRenderer;
    }

    private void OnClickSel(EventContext context)
    {
        // The type is taken from the controller page, which SetMonsterType set to type - 1. Types
        // 1 and 2 have no mode bit.
        int type = _monsterType.selectedIndex + 1;
        if (type <= 2)
        {
            return;
        }

        // Type 3 maps to bit 1 (mask value 1 << 0 = 1) and type 4 to bit 2 (value 2). Subtracting
        // when the bit is set and adding when it is clear flips only that bit. For example, type 3
        // with mask 0 gives mask 1, and with mask 1 gives mask 0.
        int typeToByte = type - 2;
        int mask = (int)HeroModel.Ins.GetIntProp(PropCode.Attr_MonInvRewardSet);
        if (ToolManager.Ins.GetBitNumberJudgment(mask, typeToByte))
        {
            mask -= 1 << (typeToByte - 1);
        }
        else
        {
            mask += 1 << (typeToByte - 1);
        }

        // The button reflects the stored setting, which mask does not change. Only the new mask is
        // sent to the server.
        _btnSel.selected = !MonsterSiegeModel.Ins.IsSelRewardMode((EnumMonsterInvadeType)type);
        MonsterSiegeModule.Ins.SendBossRewardMode((uint)mask);
    }

    private void OnRewardRenderer(int index, GObject item)
    {
        // The list comes from SetRewards, which stores it in _rewards.data before setting
        // numItems.
        var data = (List<ItemInfo>)_rewards.data;
        ItemInfo mItemInfo = data[index];

        CommonItemCom commonItem = item.asCom as CommonItemCom;
        commonItem.SetData(mItemInfo.itemId, mItemInfo.itemCount, mItemInfo.itemBind, true);
        commonItem.AddClickShowTip();
    }

    public void SetIsBoss(MonsterGrade grade)
    {
        _isBoss.selectedIndex = (int)grade;
        // Only boss rows show the reward-mode button, which matches OnClickSel ignoring types
        // below 3.
        _btnSel.visible = grade == MonsterGrade.Boss;
    }

    public void SetMonsterType(EnumMonsterInvadeType type)
    {
        // Types start at 1 and controller pages start at 0.
        _monsterType.selectedIndex = (int)type - 1;
        _btnSel.selected = !MonsterSiegeModel.Ins.IsSelRewardMode(type);
    }

    public void SetMonsterType(int typeIndex)
    {
        // Values not defined in the enum are ignored, and the row keeps its previous type page.
        if (Enum.IsDefined(typeof(EnumMonsterInvadeType), typeIndex))
        {
            SetMonsterType((EnumMonsterInvadeType)typeIndex);
        }
    }

    public void SetRewardTime(string str)
    {
        _rewardTime.text = str;
    }

    /// <summary>
    /// Null or empty shows the localized CountTime text in place of a number.
    /// </summary>
    public void SetCount(string count = null)
    {
        if (string.IsNullOrEmpty(count))
        {
            _count.text = LanguageManager.Get("CountTime");
        }
        else
        {
            _count.text = count;
        }
    }

    public void SetRefreshTime(string str)
    {
        RemoveRefreshTimeCall();
        _refreshTime.text = str;
    }

    public void SetRefreshTime(int refreshTime)
    {
        RemoveRefreshTimeCall();
        // refreshTime is a time stamp. When, for example, 90 seconds remain, the timer fires once
        // per second, 90 times, and passes the stamp back. The direct call draws the text at once,
        // including when no time is left.
        int surplusTime = TimeManager.Ins.GetSurplusTimeByTime(refreshTime);
        if (surplusTime > 0)
        {
            Timers.inst.Add(1f, surplusTime, RefreshTimeCall, refreshTime);
        }
        this.RefreshTimeCall(refreshTime);
    }

    public void SetRefreshTime()
    {
        RemoveRefreshTimeCall();
        // Only the values 1, 2 and 3 change the text. Any other value leaves the previous text.
        uint times = (uint)HeroModel.Ins.GetIntProp(PropCode.Attr_MonInvBossTimes);
        if (times == 1)
        {
            _refreshTime.text = LanguageManager.Get("NewMonsterInvade3");
        }
        else if (times == 2)
        {
            _refreshTime.text = LanguageManager.Get("NewMonsterInvade4");
        }
        else if (times == 3)
        {
            _refreshTime.text = LanguageManager.Get("NewMonsterInvade5");
        }
    }

    public void SetRewards(List<ItemInfo> itemInfos)
    {
        _rewards.data = itemInfos;
        // Setting numItems makes the list render its items, so data must already point at the new
        // list.
        _rewards.numItems = itemInfos.Count;
    }


    public void RemoveRefreshTimeCall()
    {
        // This stops both the one-second countdown and any pending delayed request stored in
        // handel.
        Timers.inst.Remove(RefreshTimeCall);
        handel?.Stop();
        handel = null;
    }

    private void RefreshTimeCall(object refreshTime)
    {
        int surplusTime = TimeManager.Ins.GetSurplusTimeByTime((int)refreshTime);
        _refreshTime.text = TimeManager.Ins.ConvertSecToTimeStr(surplusTime, false, "HH:mm:ss", "mm:ss", "mm:ss");
        //因为同步会有误差 在倒计时结束前最后一帧去请求数据
        if (surplusTime <= 1)
        {
            // The handle is kept so that RemoveRefreshTimeCall can cancel the request if the row
            // is reset or hidden first.
            handel = TimeManager.Ins.DelayDoByTime(1.1f, GetMonsterMsg);
        }
    }

    private void GetMonsterMsg()
    {
        MonsterSiegeModule.Ins.SendPvpMonsterInfo(MonsterSiegeModel.Ins.GetPvpActivityMeta().MapId);
    }

    public void OnHide()
    {
        RemoveRefreshTimeCall();
    }
}
