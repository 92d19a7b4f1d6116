/*
 * Hosts a tabbed festival activity window. On show it picks a title image from whichever festival
 * variant is open, collects the open activity function ids, orders them by AreaPosX and renders
 * one tab per id. Selecting a tab goes through UpdateSubView, which hides the previous sub-panel
 * and then either shows a cached one or creates a new one inside panelContainer. _listOpenFunc is
 * shared by the tab renderer, the click handler and UpdateSubView, so a tab's index must always
 * equal its position in that list. Tab red-point bindings are added during rendering and removed
 * in OnHide, and cached sub-panels are hidden in OnDisable.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using TALNEZOGame;

public class FestivalActivityView : UIPanelBase
{
    private MidFestivalActivityView _uiMid = null;
    private EnumFunctionId _curFuncId = EnumFunctionId.None;
    /// <summary>
    /// Open activity ids in tab order: list index i is tab i. The list is rebuilt on each OnShow.
    /// </summary>
    private List<EnumFunctionId> _listOpenFunc = new List<EnumFunctionId>();
    /// <summary>
    /// Sub-panels already created, keyed by function id. They are reused across tab switches until
    /// one reports isDestroy.
    /// </summary>
    private Dictionary<EnumFunctionId, UIPanelBase> _dictSubView = new Dictionary<EnumFunctionId, UIPanelBase>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalActivityView(this.view);
    }

    public override void OnCreate(object obj = null)
    {
        this.InitMaskLayer();

        this.InitBtnClose(_uiMid.btnClose);

        this.InitMoneyBar(_uiMid.comMoneyBar);

        _uiMid.listTab.itemRenderer = this.OnRenderListTabItem;
        _uiMid.listTab.onClickItem.Add(this.OnClickListTabItem);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        string imgName = "";
        // The checks run in order, so when more than one variant is open the first match decides
        // the title image.
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FestivalActivity, false))
        {
            imgName = 100064.ToString();
        }
        else if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FestivalActivity_2, false))
        {
            imgName = 100078.ToString();
        }
        else if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FestivalActivity_3, false))
        {
            imgName = 100097.ToString();
        }
        _uiMid.loaderTitle.url = "UI/FestivalActivity/btz_" + imgName + ".png";

        // pageIdx carries a function id to preselect. If it is not among the open tabs, the first
        // tab is selected instead.
        EnumFunctionId autoFuncId = (EnumFunctionId)pageIdx;
        var allActivities = Singleton<FestivalActivityModel>.Instance.GetAllActivities();
        _listOpenFunc.Clear();
        foreach (EnumFunctionId funId in allActivities)
        {
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(funId, false))
            {
                _listOpenFunc.Add(funId);
            }
        }
        // With nothing open, the method returns after setting the title, and the tab list and
        // money bar keep their previous state.
        if (_listOpenFunc.Count == 0)
        {
            return;
        }

        // Sorts ascending by the configured AreaPosX, so ids with AreaPosX 3 and 1 give the tab
        // with 1 first. The comparator dereferences both FunctionUnlockDB rows, so every open id
        // needs one.
        _listOpenFunc.Sort((a, b) =>
        {
            FunctionUnlockMeta cfgA = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)a) as FunctionUnlockMeta;
            FunctionUnlockMeta cfgB = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)b) as FunctionUnlockMeta;
            return cfgA.AreaPosX - cfgB.AreaPosX;
        });

        _uiMid.listTab.numItems = _listOpenFunc.Count;
        int idx = _listOpenFunc.IndexOf(autoFuncId);
        if (idx >= 0)
        {
            _uiMid.listTab.selectedIndex = idx;
            this.UpdateSubView(idx);
        }
        else
        {
            _uiMid.listTab.selectedIndex = 0;
            this.UpdateSubView(0);
        }

        // Runs after UpdateSubView has set _curFuncId, so the bar matches the tab that ended up
        // selected.
        this.UpdateMoneyBar(_curFuncId);
    }

    public override void OnHide()
    {
        var children = _uiMid.listTab.GetChildren();
        for (int i = 0; i < children.Length; i++)
        {
            // Reads back the function id that OnRenderListTabItem stored in each tab's data, so
            // each tab's red-point binding can be undone.
            Singleton<RedManager>.Instance.RemoveObjectBindByFunId(children[i].asCom, new List<EnumFunctionId> { (EnumFunctionId)children[i].data });
        }
    }

    public override void OnDisable()
    {
        foreach (var pair in _dictSubView)
        {
            pair.Value.Hide();
        }
    }

    private void OnRenderListTabItem(int index, GObject item)
    {
        var com = item.asButton;

        EnumFunctionId funcId = _listOpenFunc[index];
        FunctionUnlockMeta cfg = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)funcId) as FunctionUnlockMeta;
        com.GetChild("title_1").asTextField.text = cfg.Name;
        com.GetChild("title_2").asTextField.text = cfg.Name;

        // Stored here so OnHide can recover the id when it unbinds red points.
        com.data = funcId;

        // Each render adds one binding for this tab and id. OnHide removes it again.
        Singleton<RedManager>.Instance.AddObjectBindByFunId(com, new List<EnumFunctionId>() { funcId }, 20, 0);
    }

    private void OnClickListTabItem(EventContext context)
    {
        // Maps the clicked child back to its position, which indexes _listOpenFunc because tabs
        // are rendered in that order. Clicking the current tab does nothing.
        int index = _uiMid.listTab.GetChildIndex((GObject)context.data);
        EnumFunctionId funcId = _listOpenFunc[index];
        if (_curFuncId == funcId)
            return;
        this.UpdateSubView(index);
    }

    private void UpdateSubView(int index)
    {
        EnumFunctionId funcId = _listOpenFunc[index];
        this.UpdateMoneyBar(funcId);

        // Hides the panel shown before. None means no tab has been shown yet.
        if (_curFuncId != EnumFunctionId.None)
        {
            EnumFunctionId lastFuncId = _curFuncId;
            if (_dictSubView.ContainsKey(lastFuncId))
            {
                _dictSubView[lastFuncId].Hide();
            }
        }

        _curFuncId = funcId;
        if (_dictSubView.ContainsKey(_curFuncId))
        {
            var uiPanel = _dictSubView[_curFuncId];
            // A destroyed panel is dropped from the cache and falls through to the creation path
            // below.
            if(uiPanel.isDestroy) 
            {
                _dictSubView.Remove(_curFuncId);
            }
            else 
            {
                uiPanel.Show(0, _curFuncId);
                return;
            }
        }

        // Creation is asynchronous. The callback caches the new panel, parents it under
        // panelContainer at the origin with unit scale, and shows it with the function id as
        // argument.
        MonoSingleton<UIMgr>.Instance.CreatePanel(Singleton<FestivalActivityModel>.Instance.dictSubViewType[_curFuncId], (uiPanel) =>
        {
            _dictSubView.Add(_curFuncId, uiPanel);

            this._uiMid.panelContainer.AddChild(uiPanel.view);
            uiPanel.view.SetXY(0, 0);
            uiPanel.view.scale = Vector3.one;

            uiPanel.Show(0, _curFuncId);

        });
    }

    private void UpdateMoneyBar(EnumFunctionId funcId)
    {
        // The exchange, fashion pack, weapon pack and gift activities show a Diamond and
        // BindDiamond bar. Every other id hides the bar.
        if (funcId == EnumFunctionId.FestivalExchange)
        {
            this.moneyBar.SetMoneyTypes(Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond);
            _uiMid.comMoneyBar.visible = true;
        }
        else if(funcId == EnumFunctionId.FestivalFashionPack)
        {
            this.moneyBar.SetMoneyTypes(Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond);
            _uiMid.comMoneyBar.visible = true;
        }
        else if(funcId == EnumFunctionId.FestivalWeaponPack)
        {
            this.moneyBar.SetMoneyTypes(Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond);
            _uiMid.comMoneyBar.visible = true;
        }
        else if (funcId == EnumFunctionId.FestivalGift)
        {
            this.moneyBar.SetMoneyTypes(Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond);
            _uiMid.comMoneyBar.visible = true;
        }
        else
        {
            _uiMid.comMoneyBar.visible = false;
        }
    }
}
