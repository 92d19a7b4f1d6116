/*
 * Shows the player's ornament slots in a list and drives the actions for the selected one. Each
 * rendered row maps list index i to slot i+1 and shows the slot's equipped item, a grayed preview
 * of the slot's item, or, for the extra trailing row, a placeholder. Clicking a row records
 * _selIndex and rebuilds the compound, cultivate and use buttons from whether the slot is filled
 * and whether OrnamentModel reports a common composite. Once the initial selection is done, the
 * click also opens an item tip or the selection panel. Ornament change, compose, put-on and
 * take-off events re-render the list and replay the click on the same row.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class OrnamentView : UIPanelBase
{
    private MidOrnamentView _uiMid;
    private GButton _btnCompound;
    private GButton _btnCultivate;
    private GButton _btnUse;
    private List<ItemMeta> _wenShiIdxs = null;
    /// <summary>
    /// False while a click is replayed by code, so OnClickEquip only refreshes the buttons and
    /// opens no tip or panel; it is set true once the first OnShow has done its automatic
    /// selection.
    /// </summary>
    private bool _iniSel = false;
    /// <summary>
    /// Zero-based list index of the selected row; every slot-based call below adds one, so row 0 is
    /// slot 1.
    /// </summary>
    private int _selIndex = 0;
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidOrnamentView(this.view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.btnClose.onClick.Add(OnClickClose);
        _btnCompound = _uiMid.btns.GetChild("btnCompound") as GButton;
        _btnCultivate = _uiMid.btns.GetChild("btnCultivate") as GButton;
        _btnUse = _uiMid.btns.GetChild("btnUse") as GButton;
        _btnCompound.onClick.Add(OnClickCompound);
        _btnCultivate.onClick.Add(OnClickCultivate);
        _btnUse.onClick.Add(OnClickUse);
        _uiMid.equipList.itemRenderer = OnEquipItemRenderer;
        _uiMid.btnTips.onClick.Add(OnClickTips);
    }

    public override void OnShow(object obj = null)
    {
        // One row per slot from GetWenShiItemIdxList plus one trailing row, which the renderer
        // turns into the empty placeholder.
        _uiMid.equipList.numItems = Singleton<OrnamentModel>.Instance.GetWenShiItemIdxList().Count + 1;
        if (!_iniSel)
        {
            _uiMid.equipList.AddSelection(0, false);
            // Invokes the first row's click handler directly so the buttons match the default
            // selection. With _iniSel still false, no tip opens. If the list has no slots, row 0
            // is the placeholder and OnClickNull runs instead.
            _uiMid.equipList.GetChildAt(0).onClick.Call();
            _iniSel = true;
        }
    }

    public void UpdataUI(object obj = null)
    {
        _uiMid.equipList.numItems = Singleton<OrnamentModel>.Instance.GetWenShiItemIdxList().Count + 1;
    }


    public override void OnHide()
    {

    }

    /// <summary>
    /// 设置按钮布局
    /// </summary>
    /// <param name="state">
    /// 分类: 
    /// isOwn = 1 且 isOwnCommonComposite = 0 进阶只有当前配饰
    /// isOwn = 1 且 isOwnCommonComposite = 1 进阶拥有当前配饰也有原始配饰，则是合成和强化目标都是当前配饰
    /// isOwn = 0 且 isOwnCommonComposite = 1 合成只有原始配饰，则是合成，强化目标都是当前配饰
    /// isOwn = 0 且 isOwnCommonComposite = 0 子件还没有装备
    /// </param>
    private void UpdataBtn(bool isOwn, bool isOwnCommonComposite)
    {
        // Slot number of the current row, compared below with the model's selected slot.
        int _tLockIndex = _selIndex + 1;
        int state;
        if (isOwn)
        {
            if (isOwnCommonComposite)
            {
                state = 3;
            }
            else
            {
                state = 2;
            }
        }
        else
        {
            if (isOwnCommonComposite)
            {
                state = 1;
            }
            else
            {
                state = 0;
            }
        }
        // All three buttons are detached first, then only the ones for this state are re-added in
        // a fixed order: state 3 gets compound, cultivate and use, state 2 gets cultivate and use,
        // state 1 gets only compound, and state 0 leaves the bar empty.
        _uiMid.btns.RemoveChild(_btnCompound);
        _uiMid.btns.RemoveChild(_btnCultivate);
        _uiMid.btns.RemoveChild(_btnUse);
        if (state == 3)
        {
            _uiMid.btns.AddChild(_btnCompound);
            _uiMid.btns.AddChild(_btnCultivate);
            _uiMid.btns.AddChild(_btnUse);
        }
        else if (state == 2)
        {
            _uiMid.btns.AddChild(_btnCultivate);
            _uiMid.btns.AddChild(_btnUse);
        }
        else if (state == 1)
        {
            _uiMid.btns.AddChild(_btnCompound);
        }

        // The use button keeps the same handler in both cases; only its title text depends on
        // whether this slot is the one OrnamentModel reports as selected.
        if (_tLockIndex == Singleton<OrnamentModel>.Instance.GetSelSlot())
        {
            _btnUse.title = LanguageManager.Get("OrnamentUI_08");
        }
        else
        {
            _btnUse.title = LanguageManager.Get("OrnamentUI_09");
        }
    }

    private void OnEquipItemRenderer(int index, GObject item)
    {
        List<ItemMeta> _wenShiIdxs = Singleton<OrnamentModel>.Instance.GetWenShiItemIdxList();
        GComponent _com = item as GComponent;
        Controller _cNull = _com.GetController("cNull");
        CommonEquipCom _comCommonEquipCom = _com.GetChild("equipCom") as CommonEquipCom;
        // Slots are one-based, so row index 2 shows slot 3.
        int slot = index + 1;
        // Rows past the end of the slot list fall to the placeholder branch.
        if (index < _wenShiIdxs.Count)
        {
            _cNull.selectedIndex = 0;
            var meta = Singleton<OrnamentModel>.Instance.GetItemBySlot(slot);
            // No item in this slot: show the slot's item meta as a grayed preview with no flowing
            // light. The preceding SetData(null) clears whatever a recycled row showed before.
            if (null == meta)
            {
                _comCommonEquipCom.SetData(null);
                _comCommonEquipCom.SetData(_wenShiIdxs[index]);
                _comCommonEquipCom.HideFlowingLight();
                _comCommonEquipCom.grayed = true;
            }
            else
            {
                _comCommonEquipCom.SetData(meta,ItemEquipTipSource.Preview, true);
                _comCommonEquipCom.grayed = false;

                // Only the slot the model marks as selected gets the flowing light effect.
                if (Singleton<OrnamentModel>.Instance.GetSelSlot() != slot)
                {
                    _comCommonEquipCom.HideFlowingLight();
                }
                else
                {
                    _comCommonEquipCom.ShowFlowingLight();
                }
            }

            // Handlers are removed from the inner equipment component, leaving the row's own click
            // as the only handler.
            _comCommonEquipCom.onClick.Clear();
            // Set replaces the previous handler, so re-rendering a recycled row never stacks
            // several click handlers.
            _com.onClick.Set(OnClickEquip);
        }
        else
        {
            // The placeholder row switches the cNull controller and gets its own handler.
            _cNull.selectedIndex = 1;
            _com.onClick.Set(OnClickNull);
        }
    }

    private void OnClickClose(EventContext context)
    {
        Hide();
    }

    private void OnClickCompound(EventContext context)
    {
        int _tLockIndex = _selIndex + 1;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.OrnamentCompoundView, 0, true,_tLockIndex);
    }

    private void OnClickCultivate(EventContext context)
    {
        // The cultivate path is blocked with a tip while the EquipUpgrade function is not open.
        if (false == Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipUpgrade, false))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
            return;
        }

        int _tLockIndex = _selIndex + 1;
        // The cultivate button is only added in states where the slot held an item when it was
        // selected. The item's ObjId is passed in the "equipType:1|objId:<id>" parameter string.
        Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("EquipStrengthView", "1",
            "equipType:" + 1 + "|objId:" + (int)Singleton<OrnamentModel>.Instance.GetItemBySlot(_tLockIndex).ObjId);
    }

    private void OnClickUse(EventContext context)
    {
        int _tLockIndex = _selIndex + 1;
        // Sends the selected slot number to the server; the view refreshes when the resulting
        // ornament event arrives.
        Singleton<OrnamentModule>.Instance.SendDecorationChangeSlot(_tLockIndex);
    }

    private void OnClickEquip(EventContext context)
    {
        GButton item = context.sender as GButton;
        _selIndex = _uiMid.equipList.GetChildIndex(item);
        int _tLockIndex = _selIndex + 1;
        // These two flags pick the button layout: for example, a filled slot with no common
        // composite gives state 2, showing cultivate and use.
        bool isOwn = Singleton<OrnamentModel>.Instance.GetItemBySlot(_tLockIndex) != null;
        bool isOwnCommonComposite =Singleton<OrnamentModel>.Instance.GetOwnCommonComposite(_tLockIndex);
        // Indexes the slot list by row, which holds for every row this handler is attached to,
        // since the renderer gives it only to rows below the list count.
        var wenshiitemid= Singleton<OrnamentModel>.Instance.GetWenShiItemIdxList()[_selIndex];
        _uiMid.equipList.AddSelection(_selIndex, false);
        UpdataBtn(isOwn, isOwnCommonComposite);
        // Replayed clicks from OnShow and OnEventUpdata stop here, after selection and buttons are
        // updated.
        if(!_iniSel) 
        {
            return;
        }
        var gameData = new GameData();
        gameData.Add("slot", _tLockIndex);
        gameData.Add("dot1", _uiMid.dot1);
        var mySlot=Singleton<OrnamentModel>.Instance.GetItemBySlot(_tLockIndex);

        // Continues only if the slot is already filled or the player holds at least one of the
        // slot's item. Otherwise it shows a line tip.
        if (Singleton<ItemModel>.Instance.CheckItemCount(wenshiitemid.ItemIdx, 1)||mySlot!=null)
        {
            if(mySlot!=null)
            {
                //有物品则弹出物品tips

                Singleton<ToolManager>.Instance.ShowItemTip(mySlot, ItemEquipTipSource.Equip, false, "", null, () =>
                {

                    // Inside the callback passed to the item tip, the lock and skill parts of the
                    // open equipment tip panel are hidden before the selection panel opens with
                    // the slot and dot1 data.
                    TipsEquipView tipsEquipView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.TipsEquipView.name) as TipsEquipView;
                     if (null != tipsEquipView)
                     {
                         tipsEquipView.HideTipsLock();
                         tipsEquipView.HideSkillPanel();
                     }
                     MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.OrnamentSelEquipView, 0, false, gameData);
                });
            }
            else
            {
                // An empty slot whose item the player owns goes straight to the selection panel.
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.OrnamentSelEquipView, 0, false, gameData);
            }
            
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_02"));
        }
    }

    private void OnClickNull(EventContext context)
    {
        GButton item = context.sender as GButton;
        int index = _uiMid.equipList.GetChildIndex(item);
        // The placeholder row can still be selected. It shows a line tip and clears the button bar
        // through state 0.
        _uiMid.equipList.AddSelection(index, false);
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_01"));
        UpdataBtn(false, false);
    }

    /// <summary>
    /// 穿戴物品消息刷新
    /// </summary>
    /// <param name="obj"></param>
    public void OnEventUpdata(object obj)
    {
        // Clearing _iniSel makes the replayed click below refresh only the selection and buttons,
        // keeping the current row after the list is rebuilt.
        _iniSel = false;
        _uiMid.equipList.numItems = Singleton<OrnamentModel>.Instance.GetWenShiItemIdxList().Count + 1;
        _uiMid.equipList.AddSelection(_selIndex, false);
        _uiMid.equipList.GetChildAt(_selIndex).onClick.Call();
        _iniSel = true;
    }
    private void OnClickTips(EventContext context)
    {
        GlobalTextMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ring_tips") as GlobalTextMeta;
        // The help text comes from the "ring_tips" entry of the global text table and is anchored
        // to the tips button.
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), meta.TalkShow, _uiMid.btnTips, 800);
    }

    public override void OnAddUIListener()
    {
        // A data refresh only re-renders rows; the four ornament change events below also replay
        // the selection so the buttons follow the new state.
        AddListener(UIEventType.OrnamentRefreshData, UpdataUI);
        AddListener(UIEventType.OrnamentChange, OnEventUpdata);
        AddListener(UIEventType.OrnamentComposite, OnEventUpdata);
        AddListener(UIEventType.OrnamentPutOn, OnEventUpdata);
        AddListener(UIEventType.OrnamentTackOff, OnEventUpdata);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OrnamentRefreshData, UpdataUI);
        RemoveListener(UIEventType.OrnamentChange, OnEventUpdata);
        RemoveListener(UIEventType.OrnamentComposite, OnEventUpdata);
        RemoveListener(UIEventType.OrnamentPutOn, OnEventUpdata);
        RemoveListener(UIEventType.OrnamentTackOff, OnEventUpdata);
    }
}
