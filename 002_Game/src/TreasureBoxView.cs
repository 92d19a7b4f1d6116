/*
 * Panel with two rows of treasure boxes. Row type 1 is always enabled. Row type 2 is enabled only
 * while the "treasureworkshopslot" privilege is above 0. OnCreate builds the tab and picker
 * wrappers; OnShow refreshes both rows, may open the picker and plays the window sound. RefreshAll
 * is rerun on bag changes, box operations and diamond or bound-diamond changes, through listeners
 * added in OnAddUIListener and removed in OnRemoveUIListener. The TreasureSelectBox event opens
 * the picker for the row type it carries.
 */
using FairyGUI;
using NetCmd;
using System.Collections.Generic;

public class TreasureBoxView : UIPanelBase
{
    private MidTreasureBoxView _uiMid;
    /// <summary>
    /// Used only in the tips text, which shows openBoxMax - openTimes remaining out of openBoxMax;
    /// 12 opens gives 18 of 30.
    /// </summary>
    public int openBoxMax = 30;

    private UnityEngine.GameObject _curShowEff;

    TreasureBoxTab boxTabNormal;
    TreasureBoxTab boxTabSpecial;
    TreasureSelectBox selectBox;

    List<TreasureWorkshopInfo> boxTabDataNormal;
    List<TreasureWorkshopInfo> boxTabDataSpecial;

    public override void OnInitUIMid()
    {
        // OnCreate dereferences _uiMid, so it relies on this having run first.
        _uiMid = new MidTreasureBoxView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();
        InitUIComponent();

        _uiMid.jumpBtn.onClick.Set(OnClickJumpBtn);
    }
    /// <summary>
    /// Opens the privilege panel at the slot privilege's index only when the Privilege function is
    /// open; otherwise the click has no effect.
    /// </summary>
    void OnClickJumpBtn(EventContext context)
    {
        Singleton<RechargeModule>.Instance.GetPrivilegeDesc("treasureworkshopslot");
        var targetId = Singleton<RechargeModule>.Instance.GetPrivilegeIndex("treasureworkshopslot");
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege)) {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView,0,false,targetId);
        }
    }
    /// UI组件
    public void InitUIComponent()
    {
        boxTabNormal = new TreasureBoxTab(_uiMid.boxTab1);
        boxTabSpecial = new TreasureBoxTab(_uiMid.boxTab2);

        selectBox = new TreasureSelectBox(_uiMid.selectBox);
        // The picker starts hidden; AutoShowSelectView in OnShow decides whether to show it.
        selectBox.Hide();
    }

    /// 刷新数据
    public void RefreshData()
    {
        // UpdateUI hands these lists to the tabs, so this must run first; RefreshAll keeps that
        // order.
        boxTabDataNormal = Singleton<TreasureBoxModule>.Instance.GetBoxListData(1);
        boxTabDataSpecial = Singleton<TreasureBoxModule>.Instance.GetBoxListData(2);
    }

    /// 更新UI
    public void UpdateUI()
    {
        //格子的道具
        _uiMid.loader_icon.url = Singleton<ToolManager>.Instance.GetItemIconById(TreasureBoxModule.TimeItem);
        _uiMid.speedText.text = Singleton<ItemModel>.Instance.GetItemCount(TreasureBoxModule.TimeItem, false).ToString();

        int openTimes = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureWorkshopOpenTimes);
        _uiMid.tipsText.text = string.Format( LanguageManager.Get("TreasureBox_Tips10") , openBoxMax - openTimes, openBoxMax);

        // The normal row always gets true as its open flag; the special row gets the privilege
        // check, and UnOpen is shown when that privilege is 0 or below.
        boxTabNormal.SetData(boxTabDataNormal, 1,true);

        bool open = Singleton<RechargeModule>.Instance.GetPrivilege("treasureworkshopslot") > 0;
        _uiMid.UnOpen.visible = !open;
        boxTabSpecial.SetData(boxTabDataSpecial, 2,open);

        var desc = Singleton<RechargeModule>.Instance.GetPrivilegeDesc("treasureworkshopslot");
        _uiMid.descText.text = string.Format(LanguageManager.Get("PrivilegeView_22"), desc);
    }

    public void RefreshAll(object obj = null)
    {
        RefreshData();
        UpdateUI();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshAll();
        AutoShowSelectView();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    /// <summary>
    /// Counts NotOpen slots at indices 0-3 of each row, and box items in the bag. Row 1 takes
    /// priority: if it has any NotOpen slot, row 2 isn't checked at all, even when the bag is
    /// empty. Example: row 1 has no NotOpen slot, row 2 has two, privilege is 1 and the bag holds
    /// three box items, so the picker opens for row 2. In every other case where nothing is shown,
    /// the picker is hidden.
    /// </summary>
    void AutoShowSelectView()
    {
        //判断有无空位箱子
        //判断有无宝箱道具
        //2种情况都有 
        int haveNotOpenNormal = 0;
        for (int i = 0; i < 4; i++)
        {
            if (Singleton<TreasureBoxModule>.Instance.GetBoxState( 1, i) == TreasurState.NotOpen)
            {
                haveNotOpenNormal++;
            }
        }
        int haveNotOpenSpecial = 0;
        for (int i = 0; i < 4; i++)
        {
            if (Singleton<TreasureBoxModule>.Instance.GetBoxState(2,i) == TreasurState.NotOpen)
            {
                haveNotOpenSpecial++;
            }
        }

        var itemlist = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GIFTBAG);
        // Filters the bag list in place down to items whose ItemDB type is TreasureWorkShop.
        itemlist.RemoveAll(i => { return !CheckIsBoxType(i.GetItemId()); });
        bool isShowSelect = false;
        if (haveNotOpenNormal > 0)
        {
            if (itemlist.Count > 0)
            {
                ShowSelectBox(1);
                isShowSelect = true;
            }
        }
        else if (haveNotOpenSpecial > 0 && Singleton<RechargeModule>.Instance.GetPrivilege("treasureworkshopslot") > 0)
        {
            if (itemlist.Count > 0)
            {
                ShowSelectBox(2);
                isShowSelect = true;
            }
        }
        if (!isShowSelect)
        {
            selectBox.Hide();
        }
    }

    /// <summary>
    /// OnDestroy stops the timers and detaches the tab listeners. OnHide only stops the timers, so
    /// the tabs keep their listeners while hidden.
    /// </summary>
    public override void OnDestroy()
    {
        boxTabNormal.DestroyTimer();
        boxTabSpecial.DestroyTimer();
        boxTabNormal.RemoveListeners();
        boxTabSpecial.RemoveListeners();
    }

    public override void OnHide()
    {
        boxTabNormal.DestroyTimer();
        boxTabSpecial.DestroyTimer();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnBagChange, RefreshAll);
        AddListener(UIEventType.TreasureBoxOp, RefreshAll);
        // ShowSelectBox unboxes its argument with an int cast, so this event's payload must be a
        // boxed int (1 or 2).
        AddListener(UIEventType.TreasureSelectBox, ShowSelectBox);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(Constant.MoneyType.Diamond.PropId, RefreshAll);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(Constant.MoneyType.BindDiamond.PropId, RefreshAll);
    }
    private bool CheckIsBoxType(int itemId)
    {
        if ((Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta).Type == (int)ItemType.TreasureWorkShop)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// selectBox is null until InitUIComponent runs, and the call is skipped in that case.
    /// </summary>
    private void ShowSelectBox(object obj)
    {
        int type = (int)obj;
        if (selectBox != null)
        {
            selectBox.Show(type);
        }
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnBagChange, RefreshAll);
        RemoveListener(UIEventType.TreasureBoxOp, RefreshAll);
        RemoveListener(UIEventType.TreasureSelectBox, ShowSelectBox);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(Constant.MoneyType.Diamond.PropId, RefreshAll);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(Constant.MoneyType.BindDiamond.PropId, RefreshAll);
    }
}
