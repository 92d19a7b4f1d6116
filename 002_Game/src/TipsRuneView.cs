/*
 * Opens a rune tooltip. Callers pack the item id, item data, tip source and rune slot details into
 * ParamTipsRuneView, and OnShow hands every field to a RuneTipCom built once in OnCreate over the
 * panel's itemTip. Clicking the mask hides the panel, and while UI listeners are registered an
 * OnItemLock event is forwarded to that same component.
 */
using FairyGUI;
using System;
using NetCmd;

public class ParamTipsRuneView
{
    public int itemId;
    public ItemPropertyData itemData;
    public ItemEquipTipSource tipSource; //提示来源，根据来源不同 显示不同按钮

    public string customBtnText;
    public Action<int, ItemPropertyData> customFunc;
    public int runeTab;
    public int runePos;
    public RuneUnit runeUnit;

    /// <summary>
    /// Only the source and item id are required; the text, callback, tab, position and unit fall
    /// back to the defaults shown.
    /// </summary>
    public ParamTipsRuneView(ItemEquipTipSource _tipSource, int _itemId, ItemPropertyData _itemData = null,
        string _customBtnText = "", Action<int,ItemPropertyData> _customFunc = null,int _runeTab = 0,int _runePos = 0,RuneUnit _runeUnit = null)
    {
        itemId = _itemId;
        itemData = _itemData;
        tipSource = _tipSource;
        customBtnText = _customBtnText;
        customFunc = _customFunc;
        runeTab = _runeTab;
        runePos = _runePos;
        runeUnit = _runeUnit;
    }
}

public class TipsRuneView : UIPanelBase
{
    private MidTipsRuneView _uiMid;

    private RuneTipCom _comItemTip;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsRuneView(view);
    }


    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        _comItemTip = new RuneTipCom(_uiMid.itemTip,this);
    }


    public override void OnClickMask()
    {
        Hide();
    }

    public override void OnShow(int pageIdx,object obj = null)
    {
        var param = obj as ParamTipsRuneView;
        // Anything other than a ParamTipsRuneView, null included, closes the panel without
        // touching the tip component.
        if (param == null)
        {
            Hide();
            return;
        }
        
        _comItemTip.ShowInfo(param.itemId, param.itemData, param.tipSource, param.customBtnText, param.customFunc,param.runeTab,param.runePos,param.runeUnit);
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnItemLock, OnItemLock);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnItemLock, OnItemLock);
    }

    private void OnItemLock(object obj)
    {
        _comItemTip.OnItemLock();
    }
}
