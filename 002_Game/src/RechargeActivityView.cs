/*
 * Hosts recharge activity pages as tabs, with one sub panel per tab. OnShow chooses the normal or
 * limited-time set of function ids from pageIdx, keeps the open ones, orders them by AreaPosX and
 * selects the requested tab or the first. Selecting a tab hides the current sub panel, then shows
 * a cached one or creates it asynchronously through UIMgr and caches it when it arrives.
 * BigMonthCard shares the MonthCard panel and ContinuousRecharge shares the MengXinRecharge panel,
 * so every cache lookup maps the id first.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class RechargeActivityView : UIPanelBase
{
	private MidRechargeActivityView _uiMid;

	private List<EnumFunctionId> _listOpenFunc = new List<EnumFunctionId>();

	/// <summary>
	/// Sub panels keyed by mapped id. Entries persist after hiding and are removed only when found
	/// destroyed.
	/// </summary>
	private Dictionary<EnumFunctionId, UIPanelBase> _dictSubView = new Dictionary<EnumFunctionId, UIPanelBase>();

	/// <summary>
	/// Mapped ids whose creation is in flight, so selecting the tab again before the callback does
	/// not create a second panel.
	/// </summary>
	private HashSet<EnumFunctionId> _pendingSubView = new HashSet<EnumFunctionId>();

	private bool _isLimitTime;
	/// <summary>
	/// Unmapped id of the selected tab. It survives hiding, and the int overload has no same-id
	/// shortcut, so reopening shows the panel again.
	/// </summary>
	private EnumFunctionId _curFuncId;

	public override void OnInitUIMid()
	{
		_uiMid = new MidRechargeActivityView(view);
	}

	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		InitBtnClose(_uiMid.btnClose);
		InitMoneyBar(_uiMid.comMoneyBar);
		_uiMid.listTab.itemRenderer = OnRenderListTabItem;
		_uiMid.listTab.onClickItem.Add(OnClickListTabItem);
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
        var rechargeMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyGiftDB);
        var curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        var titleSeason = "";
        // The season title appears when the season is above 1 and any daily gift row uses
        // SeasonDay timing.
        if (curSeason > 1 && rechargeMetas.Count > 0)
        {
            for (int i = 0; i < rechargeMetas.Count; i++)
            {
                if ((rechargeMetas[i] as DailyGiftMeta).timetype == EnumTimeType.SeasonDay)
                {
                    titleSeason = curSeason.ToString();
                    break;
                }
            }
        }
        if (string.IsNullOrEmpty(titleSeason))
            _uiMid.textTitleSeason.text = "";
        else
            _uiMid.textTitleSeason.text = LanguageManager.GetFormat("Season_82", titleSeason);
        EnumFunctionId funcId;
		// pageIdx 0 opens the normal set and 1 opens the limited-time set, with no preset tab.
		// Other values are read as a function id that picks its own set; an id in neither set
		// falls back to the normal set with no preset tab.
		if (pageIdx == 0)
		{
			_isLimitTime = false;
			funcId = EnumFunctionId.None;
		}
		else if (pageIdx == 1)
		{
			_isLimitTime = true;
			funcId = EnumFunctionId.None;
		}
		else
		{
			funcId = (EnumFunctionId)pageIdx;
			if (Singleton<RechargeActivityModel>.Instance.hsNormalSubViewType.Contains(funcId))
			{
				_isLimitTime = false;
			}
			else if (Singleton<RechargeActivityModel>.Instance.hsLimitTimeSubViewType.Contains(funcId))
			{
				_isLimitTime = true;
			}
			else
			{
				_isLimitTime = false;
				funcId = EnumFunctionId.None;
			}
		}
		
		var subViewTypes = _isLimitTime ? Singleton<RechargeActivityModel>.Instance.hsLimitTimeSubViewType : Singleton<RechargeActivityModel>.Instance.hsNormalSubViewType;
		_listOpenFunc.Clear();
		foreach (var subViewFuncId in subViewTypes)
		{
			if (Singleton<FunOpenManager>.Instance.CheckFunOpen(subViewFuncId, false))
			{
				_listOpenFunc.Add(subViewFuncId);
			}
		}
		// With no open functions the tabs are cleared and this returns before the sub view and
		// money bar are updated, so they keep their previous state.
		if (_listOpenFunc.Count == 0)
		{
			_uiMid.listTab.numItems = 0;
			return;
		}
		//排序功能顺序
		_listOpenFunc.Sort((EnumFunctionId a, EnumFunctionId b) =>
		{
			var unlockMetaA = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)a, true) as FunctionUnlockMeta;
			var unlockMetaB = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)b, true) as FunctionUnlockMeta;
			return unlockMetaA.AreaPosX - unlockMetaB.AreaPosX;
		});
		_uiMid.listTab.numItems = _listOpenFunc.Count;
		// None, or an id whose function is closed, is not found in the list and falls back to the
		// first tab.
		int index = _listOpenFunc.IndexOf(funcId);
		if (index >= 0)
		{
			_uiMid.listTab.selectedIndex = index;
			OnClickListTabItem(index);
		}
		else
		{
			_uiMid.listTab.selectedIndex = 0;
			OnClickListTabItem(0);
		}
		UpdateMoneyBar(_curFuncId);
		UpdateTabRed();
	}

	public override void OnHide()
	{
		GObject[] children = _uiMid.listTab.GetChildren();
		for (int i = 0; i < children.Length; i++)
		{
			// Uses the function id that OnRenderListTabItem stored in the tab's data.
			Singleton<RedManager>.Instance.RemoveObjectBindByFunId(children[i].asCom, new List<EnumFunctionId>
			{
				(EnumFunctionId)children[i].data
			});
		}
	}

	// 如节日活动界面：关闭时页签页一起隐藏，它们的事件监听随之移除
	public override void OnDisable()
	{
		foreach (var pair in _dictSubView)
		{
			pair.Value.Hide();
		}
	}

	private void OnRenderListTabItem(int index, GObject item)
	{
		var title = item.asButton;
		var funcId = _listOpenFunc[index];
		var funcMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)funcId, true) as FunctionUnlockMeta;
		title.text = funcMeta.Name;
		title.data = funcId;
		Singleton<RedManager>.Instance.AddObjectBindByFunId(title, new List<EnumFunctionId>
		{
			funcId
		}, 20f, 0f);
	}

	private void OnClickListTabItem(EventContext context)
	{
		var index = _uiMid.listTab.GetChildIndex((GObject)context.data);
		var funcId = _listOpenFunc[index];
		// Clicking the already selected tab does nothing, and the money bar is updated only on a
		// real switch.
		if (_curFuncId == funcId)
		{
			return;
		}
		OnClickListTabItem(index);
		UpdateMoneyBar(funcId);
	}

	private void OnClickListTabItem(int index)
	{
		var funcId = _listOpenFunc[index];
		if (_curFuncId != EnumFunctionId.None)
		{
            var key = _curFuncId;
            if (key == EnumFunctionId.BigMonthCard)
                key = EnumFunctionId.MonthCard;
            if (key == EnumFunctionId.ContinuousRecharge)
                key = EnumFunctionId.MengXinRecharge;
			if (_dictSubView.ContainsKey(key))
			{
				_dictSubView[key].Hide();
			}
		}
		_curFuncId = funcId;

        var viewKey = _curFuncId;
        if (viewKey == EnumFunctionId.BigMonthCard)
            viewKey = EnumFunctionId.MonthCard;
        if (viewKey == EnumFunctionId.ContinuousRecharge)
            viewKey = EnumFunctionId.MengXinRecharge;

        if (_dictSubView.ContainsKey(viewKey))
        {
            var view = _dictSubView[viewKey];
			if (view.isDestroy)
			{
				_dictSubView.Remove(viewKey);
			}
			else
			{
				// The unmapped id is passed so a shared panel knows which function opened it;
				// MonthCardView picks its card from it.
				view.Show(0, _curFuncId);
				return;
			}
		}

        // dictSubViewType must contain viewKey. The panel is added to the cache and container only
        // when the callback runs.
        if (_pendingSubView.Contains(viewKey))
        {
            return;
        }
        _pendingSubView.Add(viewKey);
        MonoSingleton<UIMgr>.Instance.CreatePanel(Singleton<RechargeActivityModel>.Instance.dictSubViewType[viewKey], (UIPanelBase uiPanel) =>
		{
            _pendingSubView.Remove(viewKey);
            _dictSubView.Add(viewKey, uiPanel);
			_uiMid.panelContainer.AddChild(uiPanel.view);
			uiPanel.view.SetXY(0f, 0f);
			uiPanel.view.scale = Vector3.one;
			// If another tab was chosen while this panel loaded, the panel is cached and attached
			// but left hidden.
			var curKey = _curFuncId;
			if (curKey == EnumFunctionId.BigMonthCard)
				curKey = EnumFunctionId.MonthCard;
			if (curKey == EnumFunctionId.ContinuousRecharge)
				curKey = EnumFunctionId.MengXinRecharge;
			if (curKey == viewKey)
			{
				uiPanel.Show(0, _curFuncId);
			}
		});
	}

	private void UpdateMoneyBar(EnumFunctionId funcId)
	{
		// Only ZeroBuy and DiscountGift show the money bar, set to diamond and bound diamond.
		if (funcId == EnumFunctionId.ZeroBuy || funcId == EnumFunctionId.DiscountGift)
		{
			moneyBar.SetMoneyTypes(new MoneyTypeInfo[2]
			{
				Constant.MoneyType.Diamond,
				Constant.MoneyType.BindDiamond
			});
			_uiMid.comMoneyBar.visible = true;
		}
		else
		{
			_uiMid.comMoneyBar.visible = false;
		}
	}

	private void UpdateTabRed()
	{
		Singleton<RedManager>.Instance.UpdateRedType(EnumRedPointType.SecondChargeTab);
	}
}
