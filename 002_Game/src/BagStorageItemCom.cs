/*
 * Shows the warehouse grid inside the bag UI, with a tab controller that filters cells by package
 * type, a tidy-up button and a used/maximum cell count. UpdateUI reads the selected tab and the
 * warehouse model, caches that tab's items and sizes the virtual list. OnItemRenderer and
 * OnClickItem then look up that cache by cell position. The listener methods register one handler
 * for three warehouse events, so each Add must be matched by its Remove. Clicking a locked cell
 * prices the cells to unlock from the global config and asks for confirmation before sending the
 * unlock request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;

public class BagStorageItemCom : GComponent {
    public const string URL = "ui://Bag/StorageItemCom";

    public Controller ctType;
    public GButton tabAll;
    public GButton tabEquip;
    public GButton tabItem;
    public GButton tabGem;
    public GButton tabOther;

    public GButton btnClearUp;
    public GList list_item;

    public GTextField txtItemCount;
    public GGroup tips;
    
    /// <summary>
    /// Server time in seconds before which another tidy-up is refused; starting at double.MinValue
    /// lets the first click through.
    /// </summary>
    private double _lastClearUpTime = double.MinValue;
    /// <summary>
    /// Items of the selected tab as of the last UpdateUI; cell index i shows entry i, and cells
    /// past its end are empty.
    /// </summary>
    private List<ItemPropertyData> _listBagItems = new List<ItemPropertyData>();

    public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
        base.ConstructFromXML(xml);

        ctType = GetController("ctType");
        tabAll = GetChild("tabAll").asButton;
        tabEquip = GetChild("tabEquip").asButton;
        tabItem = GetChild("tabItem").asButton;
        tabGem = GetChild("tabGem").asButton;
        tabOther = GetChild("tabOther").asButton;
        
        btnClearUp = GetChild("btnClearUp").asButton;
        list_item = GetChild("list_item").asList;
        
        txtItemCount = GetChild("txtItemCount").asTextField;
        tips = GetChild("tips").asGroup;

        btnClearUp.onClick.Set(OnClickClearUp);
        ctType.onChanged.Set(OnTypeChange);
        list_item.itemRenderer = OnItemRenderer;
        // Virtual list: only visible cells are rendered, and OnItemRenderer may run again for any
        // index when the list scrolls or numItems changes.
        list_item.SetVirtual();
        list_item.onClickItem.Set(OnClickItem);
    }

    private void OnTypeChange(EventContext context) {
        UpdateUI();
    }

    private void OnClickClearUp(EventContext context) {
        // Cooldown: if the last tidy-up was under five seconds ago on the server clock, show a tip
        // instead of sending.
        if (_lastClearUpTime > Singleton<TimeManager>.Instance.ServerTimeSecDouble) {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Storage_01");
            return;
        }

        // The next allowed time is stamped before sending, so repeat clicks within five seconds
        // are rejected even before any reply arrives.
        _lastClearUpTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 5;
        Singleton<WarehouseModule>.Instance.SendArrangePackage();
    }

    public void OnAddUIListener() {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnWarehouseChange, OnWarehouseChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnWarehouseArrangeSuccess, OnWarehouseChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnStorageCountChange, OnWarehouseChange);

    }

    public void OnRemoveUIListener() {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnWarehouseChange, OnWarehouseChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnWarehouseArrangeSuccess, OnWarehouseChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnStorageCountChange, OnWarehouseChange);
    }

    private void OnWarehouseChange(object obj) {
        UpdateUI();
    }

    public void OnShow() {
        UpdateUI();
    }

    public void UpdateUI() {
        int tabId = ctType.selectedIndex;
        int warhouseCount = Singleton<WarehouseModel>.Instance.GetWarhouseCountMaxInCludeUnlock();
        // The tab index is cast straight to EnumPackbagType, so the controller's page order must
        // match the enum values.
        BagGrid itemBag = Singleton<WarehouseModel>.Instance.GetBagGridByPackbagType((EnumPackbagType) tabId);
        BagGrid allBag = Singleton<WarehouseModel>.Instance.GetBagGridByPackbagType(EnumPackbagType.All);

        _listBagItems = itemBag.items;
        // Filtered tabs show one cell per item plus one trailing cell, which OnItemRenderer draws
        // locked, and an empty tab still gets that one cell. E.g. 7 items give 8 cells with tips
        // shown; 12 items give 13 cells with tips hidden.
        if (tabId != 0) {
            int itemCount = 1;
            if (_listBagItems.Count > 0) {
                itemCount = _listBagItems.Count + 1;
            } 
            list_item.numItems = itemCount;
            tips.visible = itemCount <= 10;
        } else {
            // The All tab shows the count from GetWarhouseCountMaxInCludeUnlock; OnItemRenderer
            // draws cells at or past the MaxStorage prop as locked.
            list_item.numItems = warhouseCount;
            tips.visible = false;
        }

        UpdateItemCount();
    }

    private void UpdateItemCount() {
        int maxStorage = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxStorage);
        int count = Singleton<WarehouseModel>.Instance.GetItemCellCountUsed();
        txtItemCount.text = string.Format("[color=#529049]{0}[/color]/{1}", count, maxStorage);
    }

    private ItemPropertyData GetItemPropertyDataByIdx(int idx) {
        // Cells past the end of the cache get null, which the renderer shows as an empty cell.
        if (_listBagItems.Count > idx) {
            return _listBagItems[idx];
        }

        return null;
    }

    private void OnItemRenderer(int index, GObject item) {
        GComponent child = item.asCom;
        // The cell index is stored on the component so OnClickItem can read it back from the
        // clicked object.
        child.data = index;
        
        CommonItemCom itemCom = child.GetChild("com_item").asCom as CommonItemCom;
        ItemPropertyData itemData = GetItemPropertyDataByIdx(index);
        itemCom.SetData(itemData, false, true);
        itemCom.SetPromote(0, 0);

        (child.GetChild("imgEmptyMask") as GImage).visible = (itemData != null);
        (child.GetChild("imgCdMask") as GImage).visible = (itemData == null);
   
        child.GetController("ctLock").selectedIndex = 0;
        
        // All tab: with MaxStorage 50, indices 0 to 49 use ctLock page 0 and index 50 and up page
        // 1. Other tabs lock only the trailing cell at index _listBagItems.Count.
        if (ctType.selectedIndex == 0) {
            child.GetController("ctLock").selectedIndex = index < Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxStorage) ? 0 : 1;
            return;
        }

        child.GetController("ctLock").selectedIndex = index < _listBagItems.Count ? 0 : 1;
    }

    private void OnClickItem(EventContext context) {
        int index = (int)(context.data as GComponent).data;
        // 1-based cell number, compared with MaxStorage and the item count; with 50 unlocked,
        // index 49 gives 50 and is usable, index 50 gives 51 and is not.
        int itemIndex = index + 1;
        int maxStorage = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxStorage);
        bool isAll = ctType.selectedIndex == 0;
        if ((itemIndex > maxStorage && isAll) || (itemIndex > _listBagItems.Count && !isAll)) {
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.UnlockPackage)) {
                if (isAll) {
                    CheckUnlockPackBagToIndex(itemIndex);
                } else {
                    // From a filtered tab, switch to All, scroll to the first locked cell (0-based
                    // index maxStorage) and offer to unlock one cell, taking the total to
                    // maxStorage + 1.
                    ctType.selectedIndex = 0;
                    list_item.ScrollToView(maxStorage); // scroll it to the empty line
                    CheckUnlockPackBagToIndex(maxStorage + 1);
                }
            }

            return;
        }

        // On the All tab an unlocked but empty cell gives null here, which is passed on to
        // ShowItemTip as is.
        ItemPropertyData itemData = GetItemPropertyDataByIdx(index);
        Singleton<ToolManager>.Instance.ShowItemTip(itemData, ItemEquipTipSource.StorageToBag);
    }

    private void CheckUnlockPackBagToIndex(int index) {
        // index is the total cell count wanted. Each config key starts a price tier whose list
        // gives the cost of one cell; targets above the largest key return without a prompt.
        Dictionary<int, List<ItemInfo>> cfg = (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta).WarehouseUnlock;
        int maxIndex = cfg.Keys.Max();

        if (index > maxIndex) {
            return;
        }

        List<ItemInfo> costItemList = new List<ItemInfo>();
        Dictionary<int, int> costItemDict = new Dictionary<int, int>();
        List<int> keys = cfg.Keys.ToList();
        keys.Sort();
        int nowStorage = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxStorage);
        int unlockCount = index - nowStorage;

        // Trace with keys 50, 60, 70, nowStorage 55 and index 63: tier 50 has keyCell 59 and buys
        // 4 cells (up to 59); tier 60 has keyCell 69 and buys the other 4 (up to 63); tier 70 buys
        // 0. That totals 8, matching unlockCount.
        for (int i = 0; i < keys.Count; i++) {
            List<ItemInfo> itemList = cfg[keys[i]];
            // keyCell is the last cell priced at this tier, one below the next key; -1 marks the
            // last tier, which has no upper bound.
            int keyCell = keys.Count > i + 1 ? keys[i + 1] - 1 : -1;
            int itCount = 0;
            if (keyCell != -1 && nowStorage < keyCell && index > keyCell) {
                itCount = keyCell - nowStorage;
                nowStorage = keyCell;
            } else if (keyCell != -1 && nowStorage < keyCell || keyCell == -1) {
                itCount = index - nowStorage;
                nowStorage = index;
            }

            // Each cost entry is multiplied by the cells bought at this tier and summed per item
            // id; entries whose id or count is 0 are skipped.
            if (itCount != 0)
                // 如果满足购买包裹条件
                for (int j = 0; j < itemList.Count; j++) {
                    // 把消耗品掺入最终消耗清单
                    ItemInfo itemInfo = itemList[j];
                    if (itemInfo.itemId != 0 && itemInfo.itemCount != 0) {
                        if (costItemDict.ContainsKey(itemInfo.itemId)) {
                            costItemDict[itemInfo.itemId] = costItemDict[itemInfo.itemId] + itemInfo.itemCount * itCount;
                        } else {
                            costItemDict.Add(itemInfo.itemId, itemInfo.itemCount * itCount);
                        }
                    }
                }
        }
        
        // 转换数据结构
        foreach (KeyValuePair<int, int> pair in costItemDict) {
            costItemList.Add(new ItemInfo(pair.Key, pair.Value));
        }

        // 弹出使用消耗操作弹窗
        if (costItemList.Count > 0) {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Storage_02", unlockCount),
                () => {
                    // On confirm, every cost other than bind diamonds must pass CheckItemCount or
                    // nothing is sent. Bind diamonds are checked last through the overload with a
                    // callback, which sends the unlock.
                    int bindDiamondIndex = -1;
                    for (int i = 0; i < costItemList.Count; i++) {
                        if (costItemList[i].itemId == Constant.MoneyType.BindDiamond.ItemId) {
                            bindDiamondIndex = i;
                        } else if (!Singleton<ItemModel>.Instance.CheckItemCount(costItemList[i].itemId, costItemList[i].itemCount)) {
                            return;
                        }
                    }
                    // 元宝再确认
                    if (bindDiamondIndex >= 0) {
                        Singleton<ItemModel>.Instance.CheckItemCount(costItemList[bindDiamondIndex].itemId,
                            costItemList[bindDiamondIndex].itemCount,
                            () => {
                                Singleton<WarehouseModule>.Instance.SendUnlockStorage(index);
                            });
                    } else {
                        Singleton<WarehouseModule>.Instance.SendUnlockStorage(index);
                    }
                }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "",
                costItemList);
        } else {
            // 如果没有额外开启格子需要消耗资源，直接弹出确认开启弹窗
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Storage_03", unlockCount),
                () => {
                    Singleton<WarehouseModule>.Instance.SendUnlockStorage(index);
                });
        }
    }
}
