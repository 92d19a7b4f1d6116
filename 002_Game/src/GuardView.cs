/*
 * Runs the guard equipment panel: a list with one cell per entry of the GuardModel guard list plus
 * a trailing empty cell, and a button row that follows the selected cell. Clicking a filled cell
 * stores its list index in _selIndex, rebuilds the buttons and, once _iniSel is true, opens an
 * item tip or the slot selection view. OnShow and OnEventUpdata invoke a cell's click handler
 * while _iniSel is false, so the selection and buttons refresh without those popups. The slot
 * number for the compound, cultivate and use buttons is always _selIndex + 1.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class GuardView : UIPanelBase
{
    MidGuardView _uiMid;

    /// <summary>
    /// Looked up once in OnCreate and kept so that UpdataBtn can remove them and add them back as
    /// the selection changes.
    /// </summary>
    GButton _btnCompound;
    GButton _btnCultivate;
    GButton _btnUse;

    /// <summary>
    /// While false, OnClickEquip refreshes only the selection and the buttons and returns before
    /// any popup.
    /// </summary>
    bool _iniSel;
    /// <summary>
    /// Zero-based list index of the last filled cell clicked; every action adds 1 to turn it into a
    /// slot number.
    /// </summary>
    int _selIndex;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuardView(view);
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

        _uiMid.equipList.itemRenderer = this.OnEquipItemRenderer;

        _uiMid.btnTips.onClick.Add(OnClickTips);
    }

    public override void OnShow(object obj = null)
    {
        // One cell per guard list entry plus the trailing empty cell, so 4 entries give 5 cells.
        _uiMid.equipList.numItems = Singleton<GuardModel>.Instance.GetGuardItemIdxList().Count + 1;

        // Only the first show selects cell 0 and calls its click handler to fill the button row;
        // later shows keep the previous selection.
        if (!_iniSel)
        {
            _uiMid.equipList.AddSelection(0);
            _uiMid.equipList.GetChildAt(0).onClick.Call();
            _iniSel = true;
        }
    }

    /// <summary>
    /// Runs on GuardRefreshData and only resets the cell count, so cells are redrawn but the
    /// selection and buttons stay as they are.
    /// </summary>
    public void UpdataUI(object obj = null)
    {
        _uiMid.equipList.numItems = Singleton<GuardModel>.Instance.GetGuardItemIdxList().Count + 1;
    }

    public override void OnHide()
    {
    }

    /// <summary>
    /// Maps two flags to a button set: owned and composite gives 3, owned only 2, composite only 1,
    /// neither 0.
    /// </summary>
    void UpdataBtn(bool isOwn, bool isOwnCommonComposite)
    {
        int index = _selIndex + 1;

        int count;
        if (isOwn)
        {
            if (isOwnCommonComposite)
            {
                count = 3;
            }
            else
            {
                count = 2;
            }
        }
        else
        {
            if (isOwnCommonComposite)
            {
                count = 1;
            }
            else
            {
                count = 0;
            }
        }

        // All three are removed first, so adding them back always gives the same order and no
        // duplicates.
        _uiMid.btns.RemoveChild(_btnCompound);
        _uiMid.btns.RemoveChild(_btnCultivate);
        _uiMid.btns.RemoveChild(_btnUse);

        // 3 shows compound, cultivate and use; 2 leaves out compound; 1 shows only compound; 0
        // leaves the row empty.
        if (count == 3)
        {
            _uiMid.btns.AddChild(_btnCompound);
            _uiMid.btns.AddChild(_btnCultivate);
            _uiMid.btns.AddChild(_btnUse);
        }
        else if (count == 2)
        {
            _uiMid.btns.AddChild(_btnCultivate);
            _uiMid.btns.AddChild(_btnUse);
        }
        else if (count == 1)
        {
            _uiMid.btns.AddChild(_btnCompound);
        }

        // The use button gets a different title when the selected slot equals the model's selected
        // slot.
        if (index == Singleton<GuardModel>.Instance.GetSelSlot())
        {
            _btnUse.title = LanguageManager.Get("GuardUI_08");
        }
        else
        {
            _btnUse.title = LanguageManager.Get("GuardUI_09");
        }
    }

    void OnEquipItemRenderer(int index, GObject item)
    {
        List<ItemMeta> gemIdxList = Singleton<GuardModel>.Instance.GetGuardItemIdxList();

        //最后一个为空的格子
        GComponent cell = item as GComponent;
        Controller cNull = cell.GetController("cNull");
        CommonEquipCom com = cell.GetChild("equipCom") as CommonEquipCom;

        int slot = index + 1;
        if (index < gemIdxList.Count)
        {
            // Controller page 0 shows the item, and page 1 the empty cell.
            cNull.selectedIndex = 0;

            ItemPropertyData equip = Singleton<GuardModel>.Instance.GetItemBySlot(slot);
            // Slot has no item: the slot's meta item is shown grayed and without the flowing
            // light.
            if (equip == null)
            {
                com.SetData(null); //清空
                com.SetData(gemIdxList[index]);
                com.HideFlowingLight();

                com.grayed = true;
            }
            else
            {
                com.SetData(equip, ItemEquipTipSource.Preview, true);

                com.grayed = false;

                // Only the slot that the model reports as selected gets the flowing light.
                if (Singleton<GuardModel>.Instance.GetSelSlot() != slot)
                {
                    com.HideFlowingLight();
                }
                else
                {
                    com.ShowFlowingLight();
                }
            }

            // With the inner component's handlers cleared, the cell's own click drives selection;
            // Set replaces the handler, so a recycled cell never stacks handlers.
            com.onClick.Clear();
            cell.onClick.Set(OnClickEquip);
        }
        else
        {
            cNull.selectedIndex = 1;

            cell.onClick.Set(OnClickNull);
        }
    }

    void OnClickClose(EventContext context)
    {
        this.Hide();
    }

    void OnClickCompound(EventContext context)
    {
        int index = _selIndex + 1;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuardCompoundView, 0, true, index, true, false);
    }

    void OnClickCultivate(EventContext context)
    {
        // Shows a tip and stops until the equipment upgrade function is open.
        if(!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipUpgrade))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));

            return;
        }    

        int index = _selIndex + 1;
        // The cultivate button is only added when the slot holds an item, so GetItemBySlot returns
        // that item here; its ObjId and equipType 1 go into the jump parameter string.
        Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("EquipStrengthView", "1", $"equipType:{1}|objId:{(int)Singleton<GuardModel>.Instance.GetItemBySlot(index).ObjId}");
    }

    void OnClickUse(EventContext context)
    {
        int index = _selIndex + 1;
        Singleton<GuardModule>.Instance.SendDecorationChangeSlot(index);
    }

    void OnClickEquip(EventContext context)
    {
        GButton btn = context.sender as GButton;
        // The cell's position in the list equals its guard list index, because the only cell after
        // the filled ones is the empty one.
        _selIndex = _uiMid.equipList.GetChildIndex(btn);

        //选中
        int slot = _selIndex + 1;
        bool isOwn = Singleton<GuardModel>.Instance.GetItemBySlot(slot) != null;
        bool isOwnCommonComposite = Singleton<GuardModel>.Instance.GetOwnCommonComposite(slot);

        ItemMeta itemMeta = Singleton<GuardModel>.Instance.GetGuardItemIdxList()[_selIndex];

        _uiMid.equipList.AddSelection(_selIndex);

        UpdataBtn(isOwn, isOwnCommonComposite);

        if (!_iniSel)
        {
            return;
        }

        // Passes the slot number and this panel's dot1 object to the selection view.
        GameData gameData = new GameData()
        {
            {"slot",slot},
            {"dot1",_uiMid.dot1}
        };

        ItemPropertyData equip = Singleton<GuardModel>.Instance.GetItemBySlot(slot);

        // Goes on when the slot is equipped or the player holds at least one of the slot's item;
        // otherwise a tip is shown.
        if (Singleton<ItemModel>.Instance.CheckItemCount(itemMeta.ItemIdx, 1, false) || equip != null)
        {
            if (equip != null)
            {
                // When an item is equipped its tip opens first; the callback hides parts of that
                // tip and then opens the selection view.
                Singleton<ToolManager>.Instance.ShowItemTip(equip, ItemEquipTipSource.Equip, false, "", null, () =>
                {
                    TipsEquipView win = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.TipsEquipView.name) as TipsEquipView;
                    if (win != null)
                    {
                        win.HideTipsLock();
                        win.HideSkillPanel();
                    }

                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuardSelEquipView, 0, false, gameData, true, false);
                });
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuardSelEquipView, 0, false, gameData, true, false);
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardUI_02"));
        }
    }

    void OnClickNull(EventContext context)
    {
        GButton btn = context.sender as GButton;
        // The position is used only for the selection; _selIndex still holds the last filled cell.
        int childIndex = _uiMid.equipList.GetChildIndex(btn);

        _uiMid.equipList.AddSelection(childIndex);

        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardUI_01"));

        UpdataBtn(false, false);
    }

    /// <summary>
    /// Runs after change, composite, put-on and take-off events: rebuilds the list and calls the
    /// current cell's click handler with _iniSel cleared, so the buttons refresh without popups.
    /// </summary>
    public void OnEventUpdata(object obj)
    {
        _iniSel = false;

        _uiMid.equipList.numItems = Singleton<GuardModel>.Instance.GetGuardItemIdxList().Count + 1;

        _uiMid.equipList.AddSelection(_selIndex);

        _uiMid.equipList.GetChildAt(_selIndex).onClick.Call();

        _iniSel = true;
    }

    void OnClickTips(EventContext context)
    {
        // The help text is read from the global text table under the Guard_tips key and shown
        // beside btnTips with width 800.
        GlobalTextMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "Guard_tips") as GlobalTextMeta;

        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), meta.TalkShow, _uiMid.btnTips, 800);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuardRefreshData, UpdataUI);
        AddListener(UIEventType.GuardChange, OnEventUpdata);
        AddListener(UIEventType.GuardComposite, OnEventUpdata);
        AddListener(UIEventType.GuardPutOn, OnEventUpdata);
        AddListener(UIEventType.GuardTackOff, OnEventUpdata);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuardRefreshData, UpdataUI);
        RemoveListener(UIEventType.GuardChange, OnEventUpdata);
        RemoveListener(UIEventType.GuardComposite, OnEventUpdata);
        RemoveListener(UIEventType.GuardPutOn, OnEventUpdata);
        RemoveListener(UIEventType.GuardTackOff, OnEventUpdata);
    }
}
