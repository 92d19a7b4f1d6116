/*
 * Drives one page of a bag view: a virtual grid of item cells for the selected category tab,
 * cooldown overlays refreshed on a 0.05-second timer, and cell taps that either open an item tip
 * or start buying more slots. UpdateUI loads the tab's items into _listBagItems and sets the list
 * length. OnItemRenderer then fills each cell and records it in _dictImgItemData, which the timer
 * walks to redraw cooldowns. Every bag event registered in OnAddUIListener leads to UpdateUI.
 * Unlocking adds up tiered costs from the global table, asks the player to confirm and then sends
 * the request.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using LitJson;
using System.Linq;

public class BagItemSubView : UISubViewBase
{
    private MidBagItemSubView _uiMid;
    /// <summary>
    /// Server-time second before which sorting is refused. It starts at double.MinValue so the
    /// first sort request always goes through.
    /// </summary>
    private double _lastClearUpTime = double.MinValue;
    /// <summary>
    /// Items of the currently selected tab. Cell index i shows entry i, and any index past the end
    /// renders as an empty or locked cell.
    /// </summary>
    private List<ItemPropertyData> _listBagItems = new List<ItemPropertyData>();
    /// <summary>
    /// Cells that currently show an item, keyed by the list's component. Recycled components are
    /// rebound on each render, so a key keeps only its latest item.
    /// </summary>
    private Dictionary<GComponent, ItemCDInfo> _dictImgItemData=new Dictionary<GComponent, ItemCDInfo>();
    private BagQuickUseCom _quickCom;
    private Timer _timer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidBagItemSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.list_item.itemRenderer = OnItemRenderer;
        _uiMid.list_item.SetVirtual();
        _uiMid.list_item.onClickItem.Set(OnClickItem);

        _uiMid.ctType.onChanged.Set(OnTypeChange);
        _uiMid.btnClearUp.onClick.Set(OnClickClearUp);
        _uiMid.btnDecompose.onClick.Set(OnClickDecompose);
        _uiMid.btnWarehouse.onClick.Set(OnClickWarhouse);
        _quickCom = _uiMid.quickCom as BagQuickUseCom;
    }

    void OnClickDecompose(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagDecomposeView);
    }

    void OnClickWarhouse(EventContext context)
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege, true))
            return;

        if (!Singleton<WarehouseModel>.Instance.IsPrivilegeOpen())
        {
            Singleton<ToolManager>.Instance.ShowCheck(null, LanguageManager.Get("StorePrivilegeText_1"), () =>
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView, 0, false, Singleton<RechargeModule>.Instance.GetPrivilegeIndex("storage"));
            }, null, UIParamTipCheck.CtType.OkAndCancel);

            return;
        }

        if (parent != null)
            (parent as BagView).ChangeStorageMode();
    }

    void OnTypeChange(EventContext context)
    {
        UpdateUI();
    }

    public override void OnShow(int pageType, object obj)
    {
        UpdateUI();
        IinitQuickUse();
    }

    public void UpdateUI(object parm = null)
    {
        int idx = _uiMid.ctType.selectedIndex;
        // Tab 0 (All) always shows the full 510 cells, which is the hard cap also enforced in
        // CheckUnlockPackBagToIndex. Cells past the player's current maximum render as locked.
        int maxNum = 36;
        if (idx == 0)
        {
            maxNum = 510;
        }

        var bagGrid = Singleton<ItemModel>.Instance.GetBagGridByPackbagType((EnumPackbagType)idx);
        BagGrid allBaggrid = Singleton<ItemModel>.Instance.GetBagGridByPackbagType(EnumPackbagType.All);
        _listBagItems = bagGrid.items;
        // Bindings for the old tab are dropped here. Only cells rendered after the new list length
        // is set register again for cooldown updates.
        _dictImgItemData.Clear();

        if (idx != 0)
        {
            int count = _listBagItems.Count;

            maxNum = count;
            // While the bag is below the cap, a category tab gets one extra locked cell after its
            // items, which is a shortcut to unlocking. For example, 7 items with a 300-slot bag
            // give 8 cells, and the tip shows because 8 < 12.
            if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage) < 510)
            {
                maxNum = _listBagItems.Count + 1;
            }

            _uiMid.tips.visible = maxNum < 12;
        }
        else
        {
            _uiMid.tips.visible = false;
        }

        _uiMid.list_item.numItems = maxNum;
        UpdateItemCount();
    }

    void UpdateItemCount()
    {
        int maxBagCount = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage);
        int itemCount = Singleton<ItemModel>.Instance.GetItemCellCountUsed();
        // The used count is green and the capacity is plain, e.g. "[color=#529049]42[/color]/300".
        _uiMid.txtItemCount.text = string.Format("[color=#529049]{0}[/color]/{1}", itemCount, maxBagCount);
    }

    /// <summary>
    /// Returns null for any index at or past the item count, which callers treat as an empty cell.
    /// </summary>
    ItemPropertyData GetItemPropertyDataByIdx(int idx)
    {
        if (_listBagItems.Count > idx)
        {
            return _listBagItems[idx];
        }

        return null;
    }

    /// <summary>
    /// Timer callback that redraws the cooldown of every bound cell. Its arguments are ignored.
    /// </summary>
    void OnItemCdUpdate(float parm1, bool parm2)
    {
        foreach (var kv in _dictImgItemData)
        {
            SetItemCD(kv.Value.imgCdMask, kv.Value.txtCd, kv.Value.itemData);
        }
    }
    void SetItemCD(GImage imgCdMask, GTextField txtCd, ItemPropertyData itemData)
    {
        float cd = 0f;
        float p = 0f;
        if (itemData != null)
        {
            cd = itemData.GetRemainCd();
            p = itemData.GetRemainCdPercent();
        }

        imgCdMask.fillAmount = p;
        imgCdMask.visible = p > 0f;
        // A zero cooldown clears the text. Otherwise it shows one decimal, e.g. 2.345 becomes
        // "2.3".
        txtCd.text = cd > 0f ? string.Format("{0:0.0}", cd):"";
    }

    /// <summary>
    /// Registers the cell for timer updates when it holds an item, or unregisters it when it is
    /// empty, so recycled empty cells stop drawing a stale item's cooldown. It then draws the
    /// current state at once.
    /// </summary>
    void BindItemCdMask(GComponent com, GImage imgCdMask, GTextField txtCd, ItemPropertyData itemData)
    {
        if (itemData != null)
        {
            _dictImgItemData[com] = new ItemCDInfo(imgCdMask, txtCd, itemData);
        }
        else if (_dictImgItemData.ContainsKey(com))
        {
            _dictImgItemData.Remove(com);
        }
        SetItemCD(imgCdMask, txtCd, itemData);
    }

    private void OnClickItem(EventContext context)
    {
        GComponent btn = (context.data as GComponent);
        // btn.data is the item index that OnItemRenderer stored on the cell.
        int idx = (int)btn.data;
        int numIdx = idx + 1;
        int maxNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage);

        bool isAll = _uiMid.ctType.selectedIndex == 0;
        // The All tab treats cells beyond the slot maximum as locked. A category tab treats cells
        // beyond its item count as locked, which is only the extra cell added in UpdateUI.
        if ((numIdx > maxNum && isAll) || ( numIdx > _listBagItems.Count && !isAll))
        {

            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.UnlockPackage, true))
            {
                if (isAll)
                {
                    // numIdx is 1-based, so it is the slot total wanted. With 300 slots, tapping
                    // index 304 asks to unlock 5 slots (up to 305).
                    CheckUnlockPackBagToIndex(numIdx);
                }
                else
                {
                    // From a category tab, the switch goes to All, scrolls to the first locked
                    // cell (index maxNum) and offers exactly one new slot.
                    _uiMid.ctType.selectedIndex = 0;
                    _uiMid.list_item.ScrollToView(maxNum);
                    CheckUnlockPackBagToIndex(maxNum + 1);
                }
            }
            return;
        }

        bool isStorageMode = false;
        if (parent != null)
            isStorageMode = (parent as BagView).GetStorageMode();

        ItemPropertyData ip = GetItemPropertyDataByIdx(idx);
        // In storage mode the tip moves the item to storage. Otherwise it is the normal bag tip.
        if (isStorageMode)
            Singleton<ToolManager>.Instance.ShowItemTip(ip, ItemEquipTipSource.BagToStorage, false);
        else
            Singleton<ToolManager>.Instance.ShowItemTip(ip, ItemEquipTipSource.Bag, true);
    }

    private void OnItemRenderer(int index, GObject item)
    {
        GComponent com = item.asCom;
        // OnClickItem reads this index back.
        com.data = index;
        CommonItemCom iv = com.GetChild("com_item").asCom as CommonItemCom;
        ItemPropertyData ip = GetItemPropertyDataByIdx(index);
        iv.SetData(ip);
        iv.SetPromote(0);
        GImage imgCdMask = com.GetChild("imgCdMask").asImage;
        GTextField txtCd=com.GetChild("txtCd").asTextField;
        BindItemCdMask(com, imgCdMask, txtCd, ip);

        GImage empty_mask = com.GetChild("imgEmptyMask") as GImage;
        empty_mask.visible = ip != null;

        if (_uiMid.ctType.selectedIndex == 0)
        {
            Controller c = com.GetController("ctLock");
            // This compares the cell index with the slot maximum, so index 299 is open and index
            // 300 is locked in a 300-slot bag.
            c.selectedIndex = index < Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage) ? 0 : 1;
        }
        else
        {
            Controller c = com.GetController("ctLock");
            c.selectedIndex = index < _listBagItems.Count ? 0 : 1;
        }
    }


    public override void OnEnable()
    {
        StopTimer();
        // Any timer left running is stopped first, so repeated enables never leave two timers
        // redrawing cooldowns.
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.05f, OnItemCdUpdate, true);
    }

    void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public void SelItemByItemPropertyData(ItemPropertyData item)
    {
        GList list = _uiMid.list_item;
        // SetSelectedIndex does not fire onChanged in FairyGUI, so UpdateUI is called directly to
        // reload _listBagItems for tab 1 before the search.
        _uiMid.ctType.SetSelectedIndex(1);
        UpdateUI();
        int idx = _listBagItems.IndexOf(item);
        if (idx == -1)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("QuickEquip_2");
            return;
        }
        // Scrolling without animation makes the virtual list create the target cell at once, so
        // GetChildAt can find it. ItemIndexToChildIndex maps the item index to that child.
        list.ScrollToView(idx,false);
        // This calls the cell's click handlers as a tap would.
        list.GetChildAt(list.ItemIndexToChildIndex(idx)).onClick.Call();
    }

    public override void OnDisable()
    {
        StopTimer();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnBagChange, UpdateUI);
        AddListener(UIEventType.OnBagCountChange, UpdateUI);
        AddListener(UIEventType.ArrangeBagSuccess, UpdateUI);
        AddListener(UIEventType.SetEquipLock, UpdateUI);
        AddListener(UIEventType.OnItemLock, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
        RemoveListener(UIEventType.OnBagCountChange, UpdateUI);
        RemoveListener(UIEventType.ArrangeBagSuccess, UpdateUI);
        RemoveListener(UIEventType.SetEquipLock, UpdateUI);
        RemoveListener(UIEventType.OnItemLock, UpdateUI);
    }

    public GButton UserGuideGetItemById(int itemId)
    {
        GButton result = null;
        var meta= Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        // The item is searched for only when the visible tab is its own category or All.
        // Otherwise, or when no entry has that id, the method returns null.
        if ((int)meta.PackbagType == _uiMid.ctType.selectedIndex || _uiMid.ctType.selectedIndex == 0)
        {
            for (int i = 0; i < _listBagItems.Count; i++)
            {
                ItemPropertyData ip = _listBagItems[i];
                if (itemId == ip.GetItemId())
                {
                    GList list = _uiMid.list_item;
                    list.ScrollToView(i,false);
                    result = list.GetChildAt(list.ItemIndexToChildIndex(i)) as GButton;
                    break;
                }
            }
        }

        return result;
    }


    void OnClickClearUp(EventContext context)
    {
        // Sort requests are refused, with a tip, until five seconds of server time have passed
        // since the last accepted one.
        if (_lastClearUpTime > Singleton<TimeManager>.Instance.ServerTimeSecDouble)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BagUI_01");
            return;
        }

        _lastClearUpTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 5d;
        Singleton<ItemModule>.Instance.SendArrangePackage();
    }

    /// <summary>
    /// index is the slot total wanted after unlocking, not a cell index. unlockCount is how many
    /// slots that adds over the current maximum.
    /// </summary>
    void CheckUnlockPackBagToIndex(int index)
    {
        // 判断上限
        if (index > 510)
        {
            return;
        }

        // 算所有格子的消耗
        List<ItemInfo> costList = new List<ItemInfo>();
        Dictionary<int, int> dictCost = new Dictionary<int, int>();
        GlobalMeta gMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        Dictionary<int, List<ItemInfo>> dictCostData = gMeta.PackageUnlock;
        List<int> listNum = dictCostData.Keys.ToList();
        listNum.Sort();

        int orginMaxNum = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage);
        int unlockCount = index - orginMaxNum;

        // Each sorted key starts a price tier that runs up to one below the next key; the last
        // tier has no top (-1). The old maximum moves up tier by tier. With keys {50,100}, 90
        // slots owned and index 120: tier 50 charges 9 slots (91..99), tier 100 charges 21, so 30
        // in total, matching unlockCount.
        for (int i = 0; i < listNum.Count; i++)
        {
            List<ItemInfo> thisCostData = dictCostData[listNum[i]];
            int maxCostNum = listNum.Count > i + 1 ? listNum[i + 1] - 1 : -1;
            int thisNum = 0;
            // Tiers whose top is already owned satisfy neither branch and are charged nothing.
            // After the branch that reaches index sets orginMaxNum to index, every later tier is
            // charged index - index = 0.
            if (maxCostNum != -1 && orginMaxNum < maxCostNum && index > maxCostNum)
            {
                thisNum = maxCostNum - orginMaxNum;
                orginMaxNum = maxCostNum;
            }
            else if (maxCostNum != -1 && orginMaxNum < maxCostNum || maxCostNum == -1)
            {
                thisNum = index - orginMaxNum;
                orginMaxNum = index;
            }

            if (thisNum != 0)
            {
                for (int j = 0; j < thisCostData.Count; j++)
                {
                    ItemInfo info = thisCostData[j];
                    // Cost entries with a zero item id or count are skipped. Costs are summed per
                    // item id across tiers, so each id appears once in costList.
                    if (info.itemId == 0 || info.itemCount == 0)
                    {
                        continue;
                    }

                    if (dictCost.ContainsKey(info.itemId))
                    {
                        dictCost[info.itemId] += info.itemCount * thisNum;
                    }
                    else
                    {
                        dictCost.Add(info.itemId, info.itemCount * thisNum);
                    }
                }
            }
        }

        foreach (var kv in dictCost)
        {
            ItemInfo item = new ItemInfo(kv.Key, kv.Value, true);
            costList.Add(item);
        }

        if (costList.Count > 0)
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("BagUI_02", unlockCount), () =>
            {
                // 检查消耗够不够
                int bindIdx = -1;
                for (int i = 0; i < costList.Count; i++)
                {
                    // Bind diamonds are left out of this pass. Any other item that is short ends
                    // the confirmation without sending anything.
                    if (costList[i].itemId == Constant.MoneyType.BindDiamond.ItemId)
                    {
                        bindIdx = i;
                    }
                    else if (!Singleton<ItemModel>.Instance.CheckItemCount(costList[i].itemId, costList[i].itemCount, true))
                    {
                        return;
                    }
                }

                // 先算非绑钻结果
                if (bindIdx >= 0)
                {
                    // Bind diamonds are checked last, and the unlock request is sent only from
                    // this check's success callback.
                    Singleton<ItemModel>.Instance.CheckItemCount(costList[bindIdx].itemId, costList[bindIdx].itemCount,
                        () =>
                        {
                            // 满足
                            Singleton<ItemModule>.Instance.SendUnlockPackage(index);
                        }, null, true);
                }
                else
                {
                    Singleton<ItemModule>.Instance.SendUnlockPackage(index);
                }
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "",
                costList);
        }
        else
        {
            // When no tier has a cost, a plain confirmation sends the unlock.
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("BagUI_03", unlockCount), () =>
            {
                Singleton<ItemModule>.Instance.SendUnlockPackage(index);
            }, null, UIParamTipCheck.CtType.OkAndCancel);
        }
    }

    void IinitQuickUse()
    {
        // The quick-use button and panel are shown only when that function is open. Either way,
        // ctQuickUse is reset to its first state.
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.BagOneKeyUse,false))
        {
            _uiMid.btnQuickUse.visible = true;
            _quickCom.visible = true;
            _quickCom.SetData();
        }
        else
        {
            _uiMid.btnQuickUse.visible = false;
            _quickCom.visible = false;
        }
        _uiMid.ctQuickUse.selectedIndex = 0;
    }

    /// <summary>
    /// Holds one bound cell's cooldown mask, its text and the item whose cooldown they show, for
    /// OnItemCdUpdate.
    /// </summary>
    class ItemCDInfo
    {
        public GImage imgCdMask;
        public GTextField txtCd;
        public ItemPropertyData itemData;

        public ItemCDInfo(GImage _imgCdMask, GTextField _txtCd, ItemPropertyData _itemData)
        {
            imgCdMask = _imgCdMask;
            txtCd = _txtCd;
            itemData = _itemData;
        }
    }
}
