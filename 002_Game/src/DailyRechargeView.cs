/*
 * Shows today's recharged amount and a list of daily cumulative-recharge tiers. RefreshPage runs
 * on show and on the RefreshDailyRechargePage event. It copies every DailyChargeDB row into a
 * typed list, sorts it with SortFunc and resets the list count. Each rendered row is hidden unless
 * the lifetime recharge total reaches the tier's ShowLimit, and because invisible items are
 * folded, hidden tiers take no space.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class DailyRechargeView : UIPanelBase
{
	private MidDailyRechargeView _uiMid;
	private List<DailyChargeMeta> _listMeta = new List<DailyChargeMeta>();

	public override void OnInitUIMid()
	{
		_uiMid = new MidDailyRechargeView(view);
	}

	public override void OnCreate(object obj = null)
	{
        _uiMid.btnGoRecharge.onClick.Set(OnBtnGoRechargeClick);
        _uiMid.dailyRechargeItemList.itemRenderer = OnDailyRechargeItemRender;
        _uiMid.dailyRechargeItemList.foldInvisibleItems = true;
	}

	private void RefreshPage(object obj = null)
	{
		int curRechargeNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        _uiMid.textTodayRechargeNum.text = $"{GlobalVar.MONEY_SYMBOL}{curRechargeNum}";

        List<IMeta> listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyChargeDB);
        _listMeta.Clear();
        for (int i = 0; i < listMeta.Count; i++)
        {
            var meta = listMeta[i] as DailyChargeMeta;
            _listMeta.Add(meta);
        }
        _listMeta.Sort(SortFunc);

        _uiMid.dailyRechargeItemList.numItems = _listMeta.Count;
	}

    /// <summary>
    /// For each claimed entry, +1000 goes to each side whose threshold matches.
    /// +10 goes to the side with the larger threshold (neither on ties). Claimed tiers end up after
    /// unclaimed ones, with lower thresholds first. Example: x = 50 and y = 100 with one unrelated
    /// entry give 0 against 10, so x comes first. Equal thresholds compare equal.
    /// </summary>
    private int SortFunc(DailyChargeMeta x, DailyChargeMeta y)
    {
        // The claimed list is fetched again on every comparison, so the order reflects its
        // contents at the time of the sort.
        List<DailyRecharges> rewards = Singleton<RechargeModule>.Instance.GetDailyAddupRewardList();
        int scoreX = 0;
        int scoreY = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].Num == int.Parse(x.Reward))
            {
                scoreX += 1000;
            }
            if (rewards[i].Num == int.Parse(y.Reward))
            {
                scoreY += 1000;
            }
        }
        if (int.Parse(x.Reward) < int.Parse(y.Reward))
        {
            scoreY += 10;
        }
        else if (int.Parse(x.Reward) > int.Parse(y.Reward))
        {
            scoreX += 10;
        }
        return scoreX.CompareTo(scoreY);
    }

	private void OnDailyRechargeItemRender(int index, GObject go)
	{
		GComponent com = go.asCom;
		DailyChargeMeta meta = _listMeta[index];
		// Visibility uses the lifetime total, while the row's own progress uses today's total.
		int state = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
		if (state >= meta.ShowLimit)
		{
			com.visible = true;	
			// A fresh wrapper is built on each render. It rebinds the same children and replaces
			// their handlers through Set, so a re-rendered component keeps a single click handler.
			DailyRechargeItem dailyRechargeItem = new DailyRechargeItem(com);
			dailyRechargeItem.SetData(index, meta);
		}
		else
			com.visible = false;
	}

	private void OnBtnGoRechargeClick(EventContext context)
	{
		// Sends the player to StoreView with 2 as its page argument.
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 2);
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		RefreshPage();
	}

	public override void OnAddUIListener()
	{
        AddListener(UIEventType.RefreshDailyRechargePage, RefreshPage);
	}

	public override void OnRemoveUIListener()
	{
        RemoveListener(UIEventType.RefreshDailyRechargePage, RefreshPage);
	}
}
