/*
 * Wraps one daily cumulative-recharge tier row around an existing GComponent rather than
 * subclassing it. The constructor binds children and handlers. SetData fills the row from a
 * DailyChargeMeta whose Reward string, parsed as an integer, is the tier's recharge threshold. A
 * tier counts as claimed when any entry from GetDailyAddupRewardList has a Num equal to that
 * threshold; otherwise today's recharge total decides whether it is claimable.
 */
using FairyGUI;
using FairyGUI.Utils;
using NetCmd;
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class DailyRechargeItem
{
	private GComponent com;
	private Controller cStatus;
	private GTextField textNeedRechargeNum;
	private GList rewardList;
	private GProgressBar progressBar;
	private GButton btnGet;
	private DailyChargeMeta cfg;
	private int index;
	private List<DailyRecharges> awardStateList;
	private List<ItemInfo> rewardCfgs;
	private GTextField processText;

	public DailyRechargeItem(GComponent com)
	{
		this.com = com;
		cStatus = com.GetController("cStatus");
		textNeedRechargeNum = com.GetChild("textNeedRechargeNum").asTextField;
		rewardList = com.GetChild("rewardList").asList;
		rewardList.itemRenderer = OnRewardListRender;
		// The reward list is virtual, so OnRewardListRender reads rewardCfgs by index; SetData
		// must assign rewardCfgs before setting numItems.
		rewardList.SetVirtual();
		progressBar = com.GetChild("programBar").asProgress;
		btnGet = com.GetChild("btnGet").asButton;
		btnGet.onClick.Set(OnBtnGetClick);
        processText = com.GetChild("processText").asTextField;
    }

    private void OnBtnGetClick(EventContext context)
	{
        // The claim request sends the threshold itself, the same value used to match claimed
        // entries.
        Singleton<RechargeModule>.Instance.SendAddUpReward(int.Parse(cfg.Reward));
    }

	private void OnRewardListRender(int index, GObject go)
	{
        ItemInfo itemInfo = rewardCfgs[index];
        var item = go as CommonItemCom;
        item.SetData(itemInfo.itemId, itemInfo.itemCount, false, true, false);
        item.AddClickShowTip();
    }

	public void SetData(int index, DailyChargeMeta dailyChargeMeta)
	{
		cfg = dailyChargeMeta;
		this.index = index;
		awardStateList = Singleton<RechargeModule>.Instance.GetDailyAddupRewardList();
		int needRechargeTotalNum = int.Parse(cfg.Reward);
        rewardCfgs = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cfg.Award, "|", ":");

        textNeedRechargeNum.text = LanguageManager.GetFormat("DailyRecharge_1", GlobalVar.MONEY_SYMBOL, needRechargeTotalNum);
		rewardList.numItems = rewardCfgs.Count;
		progressBar.max = needRechargeTotalNum;
		int curRechargeTotalNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
		// Progress and its text are capped at the threshold: with a threshold of 100 and 130
		// recharged, the bar shows 100 and the text reads 100/100.
		progressBar.value = curRechargeTotalNum >= progressBar.max ? progressBar.max : curRechargeTotalNum;
        processText.text = Math.Clamp(curRechargeTotalNum, 0, needRechargeTotalNum).ToString() + "/" + needRechargeTotalNum.ToString();
        bool isGet = false;
		for (int i = 0; i < awardStateList.Count; i++)
		{
			if (awardStateList[i].Num == int.Parse(cfg.Reward))
			{
				isGet = true;
				break;
			}
		}
		bool showRedPoint = false;
		// cStatus 1 means claimed, with the row grayed. 2 means reached but unclaimed, with the
		// red point shown. 0 means not yet reached, with the button disabled.
		if (isGet)
		{
			cStatus.selectedIndex = 1;
			btnGet.enabled = true;
			com.grayed = true;
		}
		else
		{
			if (curRechargeTotalNum >= int.Parse(cfg.Reward))
			{
				cStatus.selectedIndex = 2;
				btnGet.enabled = true;
				showRedPoint = true;
            }
			else
			{
                cStatus.selectedIndex = 0;
                btnGet.enabled = false;
			}
			com.grayed = false;
		}
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnGet, showRedPoint, 25, 0f);        
    }
}
