/*
 * Fills one row of the seven-day continuous recharge list from a NewTimetypeConChargeMeta and
 * handles its claim button. SetData does its full work only for EnumFunctionId.ContinuousRecharge;
 * for any other id it only resets the item cache and clears the red point. The server record for
 * the meta's Day supplies the row's state: 2 is claimed, 1 is claimable, 0 is in progress, and no
 * record is treated as -1.
 */
using FairyGUI;
using FairyGUI.Utils;
using NetCmd;
using System;
using System.Collections.Generic;
using HotUpdate.Scripts.Modules;

public class SevenDayRechargeItem
{
    private EnumFunctionId curFunctionId;
    private int index;
    private IMeta meta;
    private List<ItemInfo> itemInfoList;
    private GButton btnGet;
    private GComponent com;
    private Controller cStatus;
    private GTextField processText;
    private GProgressBar progressBar;
    private GList rewardList;
    private GTextField textNeedRechargeNum;

    public SevenDayRechargeItem(GComponent com)
    {
        this.com = com;
        cStatus = com.GetController("cStatus");
        textNeedRechargeNum = com.GetChild("textNeedRechargeNum").asTextField;
        rewardList = com.GetChild("rewardList").asList;
        rewardList.itemRenderer = OnRewardListRender;
        rewardList.SetVirtual();
        progressBar = com.GetChild("programBar").asProgress;
        btnGet = com.GetChild("btnGet").asButton;
        btnGet.onClick.Set(OnBtnGetClick);
        processText = com.GetChild("processText").asTextField;
    }

    public void SetData(int _index, EnumFunctionId _curFunctionId, IMeta _meta)
    {
        bool showRedPoint = false;
        itemInfoList = new List<ItemInfo>();
        index = _index;
        meta = _meta;
        curFunctionId = _curFunctionId;

        if (curFunctionId == EnumFunctionId.ContinuousRecharge) {
            NewTimetypeConChargeMeta cmeta = meta as NewTimetypeConChargeMeta;
            // Holds today's recharged amount, which only the in-progress state displays against
            // cmeta.Num.
            int needRechargeTotalNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
            textNeedRechargeNum.text = LanguageManager.GetFormat("SevenDayRecharge_1", cmeta.Day, GlobalVar.MONEY_SYMBOL, cmeta.Num);
            NetCmd.NewSevenDayRecharge netInfo = Singleton<RechargeModule>.Instance.GetNewSevenDayRecharge(cmeta.Day);
            progressBar.max = cmeta.Num;
            int state = -1;
            if (netInfo != null) {
                state = netInfo.State;
            }

            // Claimed and claimable rows both show a full bar; only a claimable row enables the
            // button and lights the red point.
            if (state == 2) {
                cStatus.selectedIndex = 1;
                progressBar.value = cmeta.Num;
                processText.text = cmeta.Num.ToString() + "/" + cmeta.Num.ToString();
                btnGet.enabled = false;
            } else if (state == 1) {
                cStatus.selectedIndex = 2;
                progressBar.value = cmeta.Num;
                processText.text = cmeta.Num.ToString() + "/" + cmeta.Num.ToString();
                showRedPoint = true;
                btnGet.enabled = true;
            } else if (state == 0) {
                cStatus.selectedIndex = 0;
                // The bar gets the raw amount while the text is clamped: with Num 60 and 80
                // recharged today, the text reads 60/60.
                progressBar.value = needRechargeTotalNum;
                processText.text = Math.Clamp(needRechargeTotalNum, 0, cmeta.Num).ToString() + "/" + cmeta.Num.ToString();
                btnGet.enabled = false;
            } else {
                // 当前没有对应的
                cStatus.selectedIndex = 0;
                progressBar.value = 0;
                processText.text = 0.ToString() + "/" + cmeta.Num.ToString();
                btnGet.enabled = false;
            }
            // Reward is parsed with '|' and ':' as separators, and the virtual reward list then
            // renders from itemInfoList by index.
            itemInfoList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cmeta.Reward, "|", ":");
            rewardList.numItems = itemInfoList.Count;
        }
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, showRedPoint, 25, 0f);
    }

    /// <summary>
    /// Re-reads the server state at click time and sends the prize request only when it is 1,
    /// rather than relying on the state SetData saw.
    /// </summary>
    private void OnBtnGetClick(EventContext context)
    {
        NewTimetypeConChargeMeta cmeta = meta as NewTimetypeConChargeMeta;
        NetCmd.NewSevenDayRecharge netInfo = Singleton<RechargeModule>.Instance.GetNewSevenDayRecharge(cmeta.Day);
        int state = -1;
        if (netInfo != null) {
            state = netInfo.State;
        }
        if (state == 1) {
            Singleton<SevenDayRechargeModule>.Instance.SendNewGetPrize(cmeta.Day);
        }
    }

    private void OnRewardListRender(int index, GObject go)
    {
        ItemInfo itemInfo = itemInfoList[index];
        var item = go as CommonItemCom;
        item.SetData(itemInfo.itemId, itemInfo.itemCount, false, true, false);
        item.AddClickShowTip();
    }
}
