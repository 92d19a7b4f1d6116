/*
 * Main bag panel: three tab pages (items, attributes, scores) sit beside an area that shows either
 * the equipment info or the storage item component, chosen by isStorageMode. UpdateUI refreshes
 * whichever of the two is active and sets their visibility. It runs on show, on storage toggles,
 * on leaving storage mode through a page change, and on six equipment and item events. The
 * equipment component's hide and listener calls are driven from this panel's own lifecycle.
 */
using FairyGUI;
using System.Collections.Generic;

public class BagView : UIPanelBase
{
	MidBagView _uiMid;
    CommmonBgCom _comBg;
    private BagEquipInfo _bagEquipInfo;
    private BagStorageItemCom _bagStorageItemCom;
    private bool isStorageMode = false;
	public override void OnInitUIMid()
	{
        _uiMid  = new MidBagView(view);
        _bagEquipInfo = _uiMid.objEquipInfo as BagEquipInfo;
        _bagStorageItemCom = _uiMid.comStorageItem as BagStorageItemCom;
    }

	public override void OnCreate(object obj = null)
	{
        // dictPage keys match the index passed to Awake; only the items page is tied to a function
        // id. The red-dot binding on the attribute tab, made with the set {41}, is removed in
        // OnDestroy.
        InitMaskLayer();
        _comBg = _uiMid.comBg as CommmonBgCom;
        _comBg.Init(this, "");
        InitPageController(_uiMid.ctPage);
        InitMoneyBar(_uiMid.moneyBar);
        dictPage.Add(0, new BagItemSubView());
        dictPage.Add(1, new BagAttrSubView());
        dictPage.Add(2, new BagScoreSubview()); 
        dictPage[0].Awake(0, _uiMid.list_tab.GetChild("tabBag").asButton, _uiMid.pageBag, EnumFunctionId.Bag, this);
        dictPage[1].Awake(1, _uiMid.list_tab.GetChild("tabAttr").asButton, _uiMid.pageAttr, EnumFunctionId.None, this);
        dictPage[2].Awake(2, _uiMid.list_tab.GetChild("tabScore").asButton, _uiMid.pageScore, EnumFunctionId.None, this);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabAttr").asButton, new HashSet<int>() { 41 }, 0f, 0f);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabAttr").asButton);
        base.OnDestroy();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Every show starts outside storage mode.
        isStorageMode = false;
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        UpdateUI();
        SetMoneyTypes();
    }

    private void SetMoneyTypes()
    {
        // Voucher joins the money bar only when its function is open, and this is checked on every
        // show.
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Voucher, false))
        {
            moneyBar.SetMoneyTypes(new MoneyTypeInfo[] { Constant.MoneyType.GoldCoin, Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond, Constant.MoneyType.Voucher });
        }
        else
        {
            moneyBar.SetMoneyTypes(new MoneyTypeInfo[] { Constant.MoneyType.GoldCoin, Constant.MoneyType.Diamond, Constant.MoneyType.BindDiamond });
        }
    }

    public override void OnPageChange(EventContext context)
    {
        base.OnPageChange(context);
        // Any page change leaves storage mode and refreshes, which brings back the equipment info.
        if (isStorageMode)
        {
            isStorageMode = false;
            UpdateUI();
        }
    }
    /// <summary>
    /// obj is unused, which lets the method serve as an event handler. In storage mode the
    /// equipment info is neither reset nor shown, only hidden.
    /// </summary>
    public void UpdateUI(object obj = null)
    {
        if (isStorageMode)
        {
            _bagStorageItemCom.OnShow();
        }
        else
        {
            _bagEquipInfo.SetData(global::BagEquipInfo.EnumType.Mine);
            _bagEquipInfo.OnShow();
        }
        _bagEquipInfo.visible = !isStorageMode;
        _bagStorageItemCom.visible = isStorageMode;
    }

    public void ChangeStorageMode()
    {
        isStorageMode = !isStorageMode;
        UpdateUI();
    }
    
    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        // Only the equipment info gets OnHide, which removes its touch handlers and clears the
        // model and title.
        _bagEquipInfo.OnHide();
        
    }

    public override void OnAddUIListener()
    {
        // BagEquipInfo registers its listener only in Mine mode; its _type defaults to Mine, so
        // this registers even before SetData has run.
        _bagEquipInfo.OnAddUIListener();
        _bagStorageItemCom.OnAddUIListener();
        AddListener(UIEventType.OnEquipChange, UpdateUI);
        AddListener(UIEventType.SkillViewRefashOpt, UpdateUI);
        AddListener(UIEventType.OrnamentRefreshDataAll, UpdateUI);
        AddListener(UIEventType.GuardRefreshDataAll, UpdateUI);
        AddListener(UIEventType.SetEquipLock, UpdateUI);
        AddListener(UIEventType.OnItemLock, UpdateUI);
    }
    
    public override void OnRemoveUIListener()
    {
        _bagEquipInfo.OnRemoveUIListener();
        _bagStorageItemCom.OnRemoveUIListener();
        RemoveListener(UIEventType.OnEquipChange, UpdateUI);
        RemoveListener(UIEventType.SkillViewRefashOpt, UpdateUI);
        RemoveListener(UIEventType.OrnamentRefreshDataAll, UpdateUI);
        RemoveListener(UIEventType.GuardRefreshDataAll, UpdateUI);
        RemoveListener(UIEventType.SetEquipLock, UpdateUI);
        RemoveListener(UIEventType.OnItemLock, UpdateUI);
    }

    /// <summary>
    /// Returns null unless the player holds the item and the items page (index 0) is selected;
    /// otherwise the items sub-view looks up the button.
    /// </summary>
    public GButton UserGuideGetItemById(int itemId)
    {
        GButton tempItem = null;
        if (Singleton<ItemModel>.Instance.GetItemCount(itemId, false) > 0)
        {
            if (ctPage.selectedIndex == 0)
            {
                tempItem = (dictPage[0] as BagItemSubView).UserGuideGetItemById(itemId);
            }
        }
        return tempItem;
    }

    public bool GetStorageMode()
    {
        return isStorageMode;
    }
}
