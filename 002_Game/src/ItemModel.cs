/*
 * Keeps the client's copy of the player's bag. Items come from server packets: paged full loads
 * through SetBagData, then single adds, removals and property updates. Each item is indexed by
 * object id in a dictionary, kept in arrival order in a list, and placed into per-type BagGrid
 * views. Every change goes into a batched OnBagChange notice plus UI broadcasts, and added items
 * pass through a queue that shows one quick-use or better-equipment prompt at a time. Count
 * queries combine bag stacks with hero properties for currencies and with other models for inlay
 * and wing items, and use or equip actions check counts before sending requests through
 * ItemModule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using UnityEngine;

/// <summary>
/// Reached through Singleton&lt;ItemModel&gt;.Instance, which the cross-model lookup helpers near
/// the end also call on themselves.
/// </summary>
public class ItemModel : Singleton<ItemModel>
{
    /// <summary>
    /// Holds the same item objects as _listBagItemPropertyData, keyed by server object id for
    /// direct lookup. The two collections are added to and removed from together, and
    /// Dictionary.Add throws if an object id arrives twice.
    /// </summary>
    private Dictionary<uint, ItemPropertyData> _dictBagItemPropertyData;
    /// <summary>
    /// Keeps items in arrival order. Most scans (counts, first-match lookups, bulk use) walk this
    /// list, so any "first" result depends on that order.
    /// </summary>
    private List<ItemPropertyData> _listBagItemPropertyData;

    /// <summary>
    /// The All grid receives every item, and the grid for the item's own packbag type receives it
    /// too, when such a grid exists.
    /// </summary>
    private Dictionary<EnumPackbagType, BagGrid> _bagGridMap;
    /// <summary>
    /// Item ids changed since the last flush; a non-empty set means a delayed OnBagChangeDelay is
    /// already scheduled.
    /// </summary>
    private HashSet<int> _hsetChangeItemIds;

    /// <summary>
    /// True while a quick-use or new-equipment prompt is on screen, which keeps the next queued
    /// item from being shown.
    /// </summary>
    private bool _isShowQuickUseItemView;
    /// <summary>
    /// Items waiting for a quick-use prompt. The head stays queued while its prompt is displayed
    /// and is removed by DequeueQuickUseItemAndShowNext.
    /// </summary>
    private Queue<ItemPropertyData> _queueQuickUseItem;
    /// <summary>
    /// First-in, first-out reward tips, filled by AddRewardShow and drained by GetRewardShow.
    /// </summary>
    private Queue<ParamTipsRewardView> _listShows;
    
    #region 基础操作
    /// <summary>
    /// Creates exactly five grids: All, Item, Equip, Rune and Other. An item whose packbag type is
    /// none of these still lands in the All grid, but in no type grid.
    /// </summary>
    public ItemModel()
    {
        _dictBagItemPropertyData = new Dictionary<uint, ItemPropertyData>();
        _listBagItemPropertyData = new List<ItemPropertyData>();
        Dictionary<EnumPackbagType, BagGrid> dictTemp = new Dictionary<EnumPackbagType, BagGrid>();
        dictTemp.Add(EnumPackbagType.All, new BagGrid(EnumPackbagType.All));
        dictTemp.Add(EnumPackbagType.Item, new BagGrid(EnumPackbagType.Item));
        dictTemp.Add(EnumPackbagType.Equip, new BagGrid(EnumPackbagType.Equip));
        dictTemp.Add(EnumPackbagType.Rune, new BagGrid(EnumPackbagType.Rune));
        dictTemp.Add(EnumPackbagType.Other, new BagGrid(EnumPackbagType.Other));
        _bagGridMap = dictTemp;
        _hsetChangeItemIds = new HashSet<int>();
        _queueQuickUseItem = new Queue<ItemPropertyData>();
        _listShows = new Queue<ParamTipsRewardView>();
    }
    /// <summary>
    /// Removes items one at a time through RemoveBagItem, so each removal fires its wardrobe,
    /// drug-cooldown and UI events. Clear, by contrast, empties everything silently.
    /// </summary>
    public void ClearAllBagItem()
    {
        // Walks backwards because RemoveBagItem deletes the entry from the list being indexed; a
        // forward loop would skip every other item.
        for (int i = _listBagItemPropertyData.Count - 1; i >= 0; i--)
        {
            RemoveBagItem(_listBagItemPropertyData[i].ObjId);
        }
        
        foreach (var grid in _bagGridMap.Values)
        {
            grid.Clear();
        }
    }
    #endregion
    /// <summary>
    /// Handles one page of a full bag snapshot. Page 1 wipes the dictionary, list and grids, and
    /// every page appends its items. Only the page where CurPage equals TotalPage fills and sorts
    /// the grids and refreshes red dots. Example: in a three-page load, pages 1 and 2 only grow the
    /// list, and page 3 builds the grids from all items gathered so far. A single-page load does
    /// both the wipe and the build.
    /// </summary>
    public void SetBagData(PakageItem rsp)
    {
        ItemPropertyData propData;
        //第一页
        if (rsp.CurPage == 1)
        {
            _dictBagItemPropertyData.Clear();
            _listBagItemPropertyData.Clear();
            
            foreach (var grid in _bagGridMap.Values)
            {
                grid.Clear();
            }
        }

        int itemCount = rsp.PakageItem_.Count;

        for (int i = 0, iMax = itemCount; i < iMax; i++)
        {
            propData = new ItemPropertyData(rsp.PakageItem_[i].Objprops, rsp.PakageItem_[i].ObjID);
            // Dictionary.Add throws ArgumentException on an object id repeated within the same
            // load, so pages must not overlap.
            _dictBagItemPropertyData.Add(propData.ObjId, propData);
            _listBagItemPropertyData.Add(propData);
            
            // Clothing is reported to the wardrobe as each page arrives, not deferred to the last
            // page.
            if (propData.GetItemKind() == EnumItemKind.CLOTHING)
            {
                Singleton<WardrobeModel>.Instance.SetFashionPosNum(EnumFashionPosType.Bag, false, propData);
            }
        }
        
        //完整
        if (rsp.CurPage == rsp.TotalPage)
        {
            // Grids are filled from the whole list here rather than page by page, so they stay
            // empty until the final page arrives.
            int countAll = _listBagItemPropertyData.Count;
            for (int i = 0; i < countAll; i++)
            {
                var data = _listBagItemPropertyData[i];
                _bagGridMap[EnumPackbagType.All].AddItem(data);
                // The All grid was filled on the line above; this adds the same item to its type
                // grid and is skipped when the map has no grid for that type.
                if (_bagGridMap.TryGetValue(data.GetItemPackbagType(), out var grid))
                {
                    grid.AddItem(data);
                }
            }

            // Each grid is sorted once, after all adds are done.
            foreach (var grid in _bagGridMap.Values)
            {
                grid.Sort();
            }

            Singleton<RedManager>.Instance.UpdateAllItemRedTypes();
        }
        // Both events fire after every page, including intermediate pages where the grids are
        // still empty.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagInit);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagDrugCd);
    }

    //新增绑包道具
    public void AddBagItem(NetCmd.ObjProperty objProp)
    {
        // Adds one item pushed by the server after the initial load. The item goes into the
        // dictionary, the list, the All grid and its type grid, with no grid re-sort. It then
        // triggers the batched change notice, the wardrobe or drug-cooldown update, the add
        // broadcast and finally the quick-use queue, which may show a prompt at once.
        var propData = new ItemPropertyData(objProp.Objprops, objProp.ObjID);
        // Throws if the object id is already in the bag; since this comes first, the list add on
        // the next line is then not reached.
        _dictBagItemPropertyData.Add(propData.ObjId, propData);
        _listBagItemPropertyData.Add(propData);

        _bagGridMap[EnumPackbagType.All].AddItem(propData);
        if (_bagGridMap.TryGetValue(propData.GetItemPackbagType(), out var grid))
        {
            grid.AddItem(propData);
        }

        var itemId = propData.GetItemId();
        OnBagChange(itemId);

        if (propData.GetItemKind() == EnumItemKind.CLOTHING)
        {
            Singleton<WardrobeModel>.Instance.SetFashionPosNum(EnumFashionPosType.Bag, false, propData);
        }
        else if (propData.GetItemKind() == EnumItemKind.DRUG)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagDrugCd, itemId);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagItemAdd, itemId);
        // Enqueued last, once all state is in place, because ShowQuickUseItemView looks the item
        // up again by object id and drops it if it is missing.
        EnqueueQuickUseItem(propData);
    }

    /// <summary>
    /// Unknown object ids are ignored. Otherwise the item leaves both collections and both grids,
    /// the change is batched, kind-specific follow-up runs, and a UseItem broadcast carries the
    /// item id.
    /// </summary>
    public void RemoveBagItem(uint objId)
    {
        ItemPropertyData propData = GetItemPropertyDataInBagByObjId(objId);
        if (propData != null)
        {
            _listBagItemPropertyData.Remove(propData);
            _dictBagItemPropertyData.Remove(objId);

            _bagGridMap[EnumPackbagType.All].SubItem(objId);
            if (_bagGridMap.TryGetValue(propData.GetItemPackbagType(), out var grid))
            {
                grid.SubItem(objId);
            }
            
            OnBagChange(propData.GetItemId());
            
            if (propData.GetItemKind() == EnumItemKind.CLOTHING)
            {
                Singleton<WardrobeModel>.Instance.SetFashionPosNum(EnumFashionPosType.Bag, true, propData);
            }
            else if (propData.GetItemKind() == EnumItemKind.DRUG)
            {
                // Removing a drug resets the cooldown on bag items that share its item id or HP/MP
                // type. The dictionary entry was already removed above, so only the remaining
                // items are touched.
                ResetItemCD(propData);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagDrugCd);
            }
            
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UseItem, propData.GetItemId());
        }
    }

    //背包中物品属性更新
    public void SetBagItemProp(NetCmd.ObjProperty objProp)
    {
        // Updates properties in place on the existing object. Grids and their sort order are not
        // rebuilt, and unknown object ids are ignored.
        ItemPropertyData propData = GetItemPropertyDataInBagByObjId(objProp.ObjID);
        if (propData != null)
        {
            propData.UpdateProperties(objProp.Objprops);
            OnBagChange(propData.GetItemId());
            return;
        }
    }

    //获得背包所有道具
    public List<ItemPropertyData> GetTotalBagItems()
    {
        // Returns a new list, so callers may sort or filter it without disturbing bag order; the
        // item objects themselves are shared.
        var items = new List<ItemPropertyData>();
        items.AddRange(_listBagItemPropertyData);
        return items;
    }

    public List<ItemPropertyData> GetTotalBagItemsCanDecompose()
    {
        var items = new List<ItemPropertyData>();
        // Keeps items whose own data allows decomposition and that EquipModel does not report as
        // lock-equipped by unique id, then orders them with SortFunc.
        items.AddRange(_listBagItemPropertyData.FindAll(i => i.CheckDecomposeAllow() && !Singleton<EquipModel>.Instance.IsLockEquiped(i.GetUniqueId())));
        items.Sort(SortFunc);
        return items;
    }
    
    /// <summary>
    /// Collects every bag item with the given item id, ordered by SortFunc.
    /// </summary>
    public List<ItemPropertyData> GetOrnamentByItemIdx(int idx)
    {
        var items = new List<ItemPropertyData>();
        items.AddRange(_listBagItemPropertyData.FindAll(i => i.GetItemId() == idx));
        items.Sort(SortFunc);
        return items;
    }
    
    /// <summary>
    /// Same filter and ordering as GetOrnamentByItemIdx.
    /// </summary>
    public List<ItemPropertyData> GetGuardByItemIdx(int idx)
    {
        var items = new List<ItemPropertyData>();
        items.AddRange(_listBagItemPropertyData.FindAll(i => i.GetItemId() == idx));
        items.Sort(SortFunc);
        return items;
    }
    
    /// <summary>
    /// Ascending comparer with five keys: quality, kind, develop flag, required level and, when
    /// both items are equipment, equip slot. Equipment the current job cannot use gets quality -1,
    /// so it sorts before everything else. Example: a usable quality-3 sword against a quality-4
    /// sword for another job compares 3 with -1 and returns 1, so the unusable one comes first.
    /// Items equal on every key return 0.
    /// </summary>
    private int SortFunc(ItemPropertyData x, ItemPropertyData y)
    {
        ItemMeta xItemMeta = x.GetItemMeta();
        bool xJobCheck = (xItemMeta.Kind == EnumItemKind.EQUIP || xItemMeta.Kind == EnumItemKind.GOLD_EQUIP) && !x.GetEquipMeta().CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob());
        int xQuality = xItemMeta.Quality;
        if (xJobCheck)
        {
            xQuality = -1;
        }
        
        ItemMeta yItemMeta = y.GetItemMeta();
        bool yJobCheck = (yItemMeta.Kind == EnumItemKind.EQUIP || yItemMeta.Kind == EnumItemKind.GOLD_EQUIP) && !y.GetEquipMeta().CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob());
        int yQuality = yItemMeta.Quality;
        if (yJobCheck)
        {
            yQuality = -1;
        }

        if (xQuality != yQuality)
        {
            return xQuality.CompareTo(yQuality);
        }
        if (xItemMeta.Kind != yItemMeta.Kind)
        {
            return xItemMeta.Kind.CompareTo(yItemMeta.Kind);
        }

        // Items without development sort before developed ones, since 0 comes before 1.
        int xHasDvl = x.GetHasDevelop() ? 1 : 0;
        int yHasDvl = y.GetHasDevelop() ? 1 : 0;
        if (xHasDvl != yHasDvl)
        {
            return xHasDvl.CompareTo(yHasDvl);
        }
        
        if (xItemMeta.NeedLv != yItemMeta.NeedLv)
        {
            return xItemMeta.NeedLv.CompareTo(yItemMeta.NeedLv);
        }
        
        // Slots are compared only when both sides are EQUIP or GOLD_EQUIP; any other pair that
        // ties up to here counts as equal.
        if (xItemMeta.Kind == EnumItemKind.EQUIP || xItemMeta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            if (yItemMeta.Kind == EnumItemKind.EQUIP || yItemMeta.Kind == EnumItemKind.GOLD_EQUIP)
            {
                if (x.GetEquipMeta().EquipPos != y.GetEquipMeta().EquipPos)
                {
                    return x.GetEquipMeta().EquipPos.CompareTo(y.GetEquipMeta().EquipPos);
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Counts entries, not stacked quantities; IsBagOverload compares this same count with the
    /// capacity.
    /// </summary>
    public int GetItemCellCountUsed()
    {
        return _listBagItemPropertyData.Count;
    }

    public List<ItemPropertyData> GetBagItemsByKind(EnumItemKind kind)
    {
        List<ItemPropertyData> res = new List<ItemPropertyData>();
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData data = _listBagItemPropertyData[i];
            if (data.GetItemKind() == kind)
            {
                res.Add(data);
            }
        }

        return res;
    }

    /// <summary>
    /// An unknown type gets a fresh empty grid that is not stored in the map, so anything put into
    /// it does not persist to the next call.
    /// </summary>
    public BagGrid GetBagGridByPackbagType(EnumPackbagType packbagType)
    {
        if (_bagGridMap.TryGetValue(packbagType, out var grid))
        {
            return grid;
        }
        
        Logger.LogDebug($"前端未定义的BagGrid {packbagType}");
        return new BagGrid(packbagType); // 没有对应的map处理的 返回一个空Grid
    }

    /// <summary>
    /// Returns items of the given drug type whose NeedLv the hero's current level meets, in bag
    /// order.
    /// </summary>
    public List<ItemPropertyData> GetBagItemByHpMpType(EnumDrugType enumHpMpType)
    {
        List<ItemPropertyData> listData = new List<ItemPropertyData>();
        ItemPropertyData propData;
        int heroLv = Singleton<HeroModel>.Instance.GetLevel();
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            propData = _listBagItemPropertyData[i];
            if (propData.GetItemHpMpType() == enumHpMpType && propData.GetItemMeta().NeedLv <= heroLv)
            {
                listData.Add(propData);
            }
        }

        return listData;
    }
    //获得道具物体ITEMOBJID   用ITEMID
    public uint GetItemObjId(int itemId)
    {
        // Returns the object id of the first stack with this item id in list order, or 0 when none
        // is held.
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            if (_listBagItemPropertyData[i].GetItemId() == itemId)
            {
                return _listBagItemPropertyData[i].ObjId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns null for unknown object ids; most methods here use it as the membership test.
    /// </summary>
    public ItemPropertyData GetItemPropertyDataInBagByObjId(uint objId)
    {
        if (_dictBagItemPropertyData.TryGetValue(objId, out var data))
		{
            return data;
		}
        return null;
    }

    /// <summary>
    /// Resets cooldown on every bag item sharing the item id. When the item's drug type is anything
    /// other than None, it also resets every item of that same type. A null item does nothing.
    /// </summary>
    public void ResetItemCD(ItemPropertyData itemData)
    {
        if (itemData == null)
        {
            return;
        }

        var itemId = itemData.GetItemId();
        var itemHpMpType = itemData.GetItemHpMpType();
        bool isHp = itemHpMpType != EnumDrugType.None;
        
        foreach (var itemKeyValuePair in _dictBagItemPropertyData)
        {
            // Example: using an HP-type drug resets all HP-type stacks, even those with other item
            // ids, while a drug of type None resets only stacks of its own id.
            if (itemKeyValuePair.Value.GetItemId() == itemId || (isHp && itemHpMpType == itemKeyValuePair.Value.GetItemHpMpType()))
            {
                itemKeyValuePair.Value.ResetCD();
            }
        }

        if (isHp)
        {
            //HP类道具都进入CD状态后需要额外通知一个事件重置自动使用按鈕状态
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagDrugCd);
        }
    }

    /// <summary>
    /// Batches change notices. The first id added to an empty set schedules OnBagChangeDelay three
    /// frames later, and ids arriving before it runs join the same set. A burst of adds or removals
    /// therefore yields one OnBagChange event, and repeated ids collapse in the set.
    /// </summary>
    public void OnBagChange(int itemId)
    {
        // Read before adding: true means a delayed flush is already pending, so no second one is
        // scheduled.
        bool isStart = _hsetChangeItemIds.Count > 0;
        if (!_hsetChangeItemIds.Contains(itemId))
        {
            _hsetChangeItemIds.Add(itemId);
        }

        if (!isStart)
        {
            Singleton<TimeManager>.Instance.DelayDoByFrame(3, OnBagChangeDelay);
        }
    }
    
    /// <summary>
    /// Broadcasts the set itself and clears it right afterwards, so handlers must read the ids
    /// during the broadcast. Clearing also lets the next OnBagChange schedule a new flush.
    /// </summary>
    public void OnBagChangeDelay()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagChange, _hsetChangeItemIds);
        _hsetChangeItemIds.Clear();
    }
    
    //背包道具数量检查
    public bool CheckItemCountAllTypeBag(int itemId, int itemCount, bool isShowNotEnoughTips = true)
    {
        // In developer mode, logs an error when bound diamonds are checked here with tips on; the
        // callback overload of CheckItemCount is the one with a diamond fallback for that
        // currency.
        if (itemId == Constant.MoneyType.BindDiamond.ItemId && isShowNotEnoughTips && DeveloperMode.isEnable)
        {
            Logger.LogError("不应该使用这个接口判断绑点是否足够，请联系前端优化");
        }
        
        // Compares against GetItemCountAllTypeBag, which also covers inlay and wing items held by
        // other models. On a shortage it optionally shows the item tip and a not-enough line, then
        // returns false.
        if (GetItemCountAllTypeBag(itemId) < itemCount)
        {
            if (isShowNotEnoughTips)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(itemId);
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_NotEnough", itemMeta.Name, null, null, null, null));
            }
            return false;
        }
        return true;
    }
    
    //背包道具数量检查
    public bool CheckItemCount(int itemId, int itemCount = 1, bool isShowNotEnoughTips = true)
    {
        if (itemId == Constant.MoneyType.BindDiamond.ItemId && isShowNotEnoughTips && DeveloperMode.isEnable)
        {
            Logger.LogError("不应该使用这个接口判断绑点是否足够，请联系前端优化");
        }
        
        // Counts only through GetItemCount, so inlay and wing kinds are looked for in this bag's
        // list, not in their own models.
        if (GetItemCount(itemId) < itemCount)
        {
            if (isShowNotEnoughTips)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(itemId);
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_NotEnough", itemMeta.Name));
            }
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Callback form of the count check. If the item is short, is bound diamonds, and normal
    /// diamonds cover the shortfall, a confirm dialog naming the shortfall appears instead. OK runs
    /// enoughCallback; Cancel shows the not-enough tips and runs notEnoughCallback. Example: need
    /// 100, hold 30 bound and 80 normal diamonds, so the shortfall of 70 is covered and the dialog
    /// shows 70. With only 50 diamonds it falls through to the plain not-enough path.
    /// </summary>
    public void CheckItemCount(int itemId, int itemCount, System.Action enoughCallback, System.Action notEnoughCallback = null, bool isShowNotEnoughTips = true)
    {
        long count = GetItemCount(itemId);
        bool isEnough = count >= itemCount;
        if (!isEnough && itemId == Constant.MoneyType.BindDiamond.ItemId)
        {
            // Both counts are cast to int before the shortfall is computed.
            int diamondCount = (int) GetItemCount(Constant.MoneyType.Diamond.ItemId);
            int needBindDiamondCount = itemCount - (int)count;
            if (needBindDiamondCount <= diamondCount)
            {
                Singleton<ToolManager>.Instance.ShowCheck(
                    LanguageManager.Get("ToolManager_1"),
                    string.Format(LanguageManager.Get("ToolManager_2"), needBindDiamondCount), 
                    ()=>
                { 
                    enoughCallback?.Invoke();
                }, 
                    ()=>
                {
                    if (isShowNotEnoughTips)
                    {
                        Singleton<ToolManager>.Instance.ShowItemTip(itemId);
                        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_NotEnough", itemMeta.Name));
                    }
                    notEnoughCallback?.Invoke();
                },
                    UIParamTipCheck.CtType.OK_NO_CHECK,
                    "",
                    "",
                    0,
                    UIParamTipCheck.KeepType.Cancel,
                    "SendBuyMallItem");
                // Returns so the plain branch below does not run as well; both callbacks now wait
                // on the dialog.
                return;
            }
        }
        
        // Outside the dialog case, the callbacks run at once, within this call.
        if (isEnough)
        {
            enoughCallback?.Invoke();
        }
        else
        {
            if (isShowNotEnoughTips)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(itemId);
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_NotEnough", itemMeta.Name));
            }
            notEnoughCallback?.Invoke();
        }
    }
    
    //背包道具数量检查
    public bool CheckItemCount(List<ItemInfo> listItem)
    {
        // Shows no tips, stops at the first short item, and treats an empty list as enough.
        foreach (var itemInfo in listItem)
        {
            if (GetItemCount(itemInfo.itemId) < itemInfo.itemCount)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Routes by item kind: inlay fragments and wings are counted by their own models, and
    /// everything else goes through GetItemCount. An id missing from ItemDB yields 0. The result is
    /// held in an int before being returned as long.
    /// </summary>
    public long GetItemCountAllTypeBag(int itemId, bool justGetBag = false)
    {
        var count = 0;
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta != null)
        {
            if (itemMeta.Kind == EnumItemKind.FRAGMENT_INLAY) //镶嵌坐骑特殊处理一下
            {
                count = (int)Singleton<FragmentInlayModel>.Instance.GetItemCount(itemId);
            }
            else if (itemMeta.Kind == EnumItemKind.DaLei_WingEquip) //翅膀
            {
                count = Singleton<WingModel>.Instance.GetItemCount(itemId);
            }
            else
            {
                count = (int)GetItemCount(itemId, justGetBag);
            }
        }
        
        return count;
    }
    
    /// <summary>
    /// Unless justGetBag is set, currency ids listed in Constant.MoneyType.MoneySet are answered
    /// from the hero property when PropId is positive, or else from the entry's ItemCount delegate
    /// when one exists. Otherwise the quantities of all bag stacks with that id are summed.
    /// Example: stacks of 20 and 5 give 25.
    /// </summary>
    public long GetItemCount(int itemId, bool justGetBag = false)
    {
        if (!justGetBag)
        {
            foreach (MoneyTypeInfo item in Constant.MoneyType.MoneySet)
            {
                // The first matching MoneySet entry decides; a match with neither a positive
                // PropId nor a delegate falls through to the bag scan.
                if (itemId == item.ItemId && item.PropId > 0)
                {
                    return Singleton<HeroModel>.Instance.GetIntProp((PropCode) item.PropId);
                }
                else if (itemId == item.ItemId && item.ItemCount != null)
                {
                    return item.ItemCount();
                }
            }
        }
       
        // The sum is kept in an int and widened to long only on return.
        var count = 0;
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            var itemData = _listBagItemPropertyData[i];
            if (itemData.GetItemId() == itemId)
            {
                count += itemData.GetItemCount();
            }
        }

        return count;
    }

    /// <summary>
    /// Like GetItemCount, but sums only stacks whose rune level equals level. Currency ids are read
    /// from hero properties only, with no delegate branch.
    /// </summary>
    public long GetRuneItemCount(int itemId, int level)
    {
        foreach (var item in Constant.MoneyType.MoneySet)
        {
            if (itemId == item.ItemId && item.PropId > 0)
            {
                return Singleton<HeroModel>.Instance.GetIntProp((PropCode) item.PropId);
            }
        }
       
        var count = 0;
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            var itemData = _listBagItemPropertyData[i];
            if (itemData.GetItemId() == itemId && level == itemData.GetRuneLevel())
            {
                count += itemData.GetItemCount();
            }
        }

        return count;
    }

    /// <summary>
    /// 根据道具Id 获得背包道具数据
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public ItemPropertyData GetItemDataByItemId(int itemId)
    {
        // Returns the first stack in list order; any other stacks with the same id are not looked
        // at.
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData itemdata = _listBagItemPropertyData[i];
            if (itemdata.GetItemId() == itemId)
            {
                return itemdata;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据uniqueId 获得背包道具数据
    /// </summary>
    /// <param name="uniqueId"></param>
    /// <returns></returns>
    public ItemPropertyData GetItemDataByUniqueId(int uniqueId)
    {
        // Linear scan by unique id, since the dictionary is keyed by object id.
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData itemdata = _listBagItemPropertyData[i];
            if (itemdata.GetUniqueId() == uniqueId)
            {
                return itemdata;
            }
        }
        return null;
    }
    //通过道具Id读此配表Icon名字
    public string GetItemImageById(int itemId)
    {
        // Reads IconId from the item's ItemDB row.
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        return itemMeta.IconId;
    }
    
    /// <summary>
    /// 道具按照取得类型分类
    /// </summary>
    /// <returns></returns>
    public Dictionary<EnumFastUse, List<ItemPropertyData>> GetItemDatasByUseType()
    {
        //药物
        List<ItemPropertyData> asListData = new List<ItemPropertyData>();
        List<ItemPropertyData> wzListData = new List<ItemPropertyData>();
        List<ItemPropertyData> djListData = new List<ItemPropertyData>();
        
        // Buckets every bag item by its FastUse setting into three lists; items with any other
        // FastUse value are left out. The result always holds all three keys, possibly with empty
        // lists.
        Dictionary<EnumFastUse, List<ItemPropertyData>> resultData = new Dictionary<EnumFastUse, List<ItemPropertyData>>()
        {
            { EnumFastUse.Drug, asListData },
            { EnumFastUse.Equip, wzListData },
            { EnumFastUse.Func, djListData },
        };
        
        //1. 遍历一次table表搜集数据
        foreach (ItemPropertyData data in _dictBagItemPropertyData.Values)
        {
            // Iterates dictionary values, so the order before sorting follows the dictionary
            // rather than the list. Each bucket is then sorted by ascending quality.
            switch (data.GetItemMeta().FastUse)
            {
                case EnumFastUse.Drug:
                    asListData.Add(data);
                    break;
                case EnumFastUse.Equip:
                    wzListData.Add(data);
                    break;
                case EnumFastUse.Func:
                    djListData.Add(data);
                    break;
            }
        }

        //2. 排序表内数据
        //2.A) 药物
        asListData.Sort((ItemPropertyData a, ItemPropertyData b) =>
        {
            return a.GetItemMeta().Quality.CompareTo(b.GetItemMeta().Quality);
        });
        
        //2.B) 穿戴
        wzListData.Sort((ItemPropertyData a, ItemPropertyData b) =>
        {
            return a.GetItemMeta().Quality.CompareTo(b.GetItemMeta().Quality);
        });
        
        //2.C) 道具
        djListData.Sort((ItemPropertyData a, ItemPropertyData b) =>
        {
            return a.GetItemMeta().Quality.CompareTo(b.GetItemMeta().Quality);
        });
        
        return resultData;
    }

    /// <summary>
    /// Takes the first stack with this item id. It is used only if its cooldown is fully over, the
    /// hero meets its NeedLv, and, for an MP item, the job consumes MP. True is returned once a
    /// single use is requested.
    /// </summary>
    public bool UseAutoAttackItem(int itemId)
    {
        var itemData = GetItemDataByItemId(itemId);
        if (itemData == null || itemData.GetRemainCdPercent() != 0f)
        {
            return false;
        }

        if (itemData.GetItemMeta().NeedLv > Singleton<HeroModel>.Instance.GetLevel())
        {
            return false;
        }

        if (itemData.GetItemMeta().GetHpMpType() == EnumHpMpType.MP && Singleton<HeroModel>.Instance.GetCharacterCreation().JobConsume != EnumJobConsume.Mp)
        {
            return false;
        }
        
        // UseItem may still refuse, for instance above MaxLevel or on the count check, but true is
        // returned either way.
        UseItem(itemData.ObjId, 1);
        return true;
    }

    /// <summary>
    /// Empties bag collections, grids, the pending change set and the quick-use queue without
    /// firing events; reward tips and the lock list are left as they are.
    /// </summary>
    public void Clear()
    {
        _dictBagItemPropertyData.Clear();
        _listBagItemPropertyData.Clear();
        _hsetChangeItemIds.Clear();
        foreach (var grid in _bagGridMap.Values)
        {
            grid.Clear();
        }
        _queueQuickUseItem.Clear();
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool CheckStrengthNew()
    {
        return true;
    }

    /// <summary>
    /// Only clears the flag; the head item stays queued until the next enqueue or dequeue runs a
    /// show check, which evaluates that same head again.
    /// </summary>
    public void HideQuickUseItemView()
    {
        _isShowQuickUseItemView = false;
    }

    public void EnqueueQuickUseItem(ItemPropertyData itemData)
    {
        EnqueueQuickUseItemAndShow(itemData);
    }

    /// <summary>
    /// Called when a prompt closes or an item is rejected. It clears the showing flag, drops the
    /// head and tries to show the new head; on an empty queue it only clears the flag.
    /// </summary>
    public void DequeueQuickUseItemAndShowNext()
    {
        _isShowQuickUseItemView = false;
        if (_queueQuickUseItem.Count > 0)
        {
            var objId = _queueQuickUseItem.Peek().ObjId;
            _queueQuickUseItem.Dequeue();
            // Passing null enqueues nothing and only runs the show check.
            EnqueueQuickUseItemAndShow(null);
        }
    }

    /// <summary>
    /// Enqueues the item if one is given, then shows the head when no prompt is up; while a prompt
    /// is on screen, new items wait.
    /// </summary>
    private void EnqueueQuickUseItemAndShow(ItemPropertyData itemData = null)
    {
        if (itemData != null)
        {
            _queueQuickUseItem.Enqueue(itemData);
        }

        if (_queueQuickUseItem.Count > 0)
        {
            if (!_isShowQuickUseItemView)
            {
                ShowQuickUseItemView();
            }
        }
    }

    /// <summary>
    /// Decides whether the head item earns a prompt. Each rejection dequeues it and recurses to the
    /// next item, so a run of unsuitable items is skimmed in one call. An accepted item sets the
    /// flag and stays at the head.
    /// </summary>
    private void ShowQuickUseItemView()
    {
        ItemPropertyData itemData = _queueQuickUseItem.Peek();

        if (itemData == null)
        {
            DequeueQuickUseItemAndShowNext();
            return;
        }

        //物体已经不存在了
        if (GetItemPropertyDataInBagByObjId(itemData.ObjId) == null)
        {
            DequeueQuickUseItemAndShowNext();
            return;
        }
        
        ItemMeta itemMeta = itemData.GetItemMeta();

        if (Singleton<HeroModel>.Instance.GetLevel() < itemMeta.NeedLv)
        {
            DequeueQuickUseItemAndShowNext();
            return;
        }

        // Equipment is dropped when any of these holds: Popup is 2, the job cannot use it, a
        // required attribute point is short, the no-popup setting is on, it matches the item id
        // last recorded as equipped in its slot, or the equipped item scores at least as high.
        if (itemData.GetItemKind() == EnumItemKind.EQUIP)
        {
            if (itemMeta.Popup == 2)
            {
                DequeueQuickUseItemAndShowNext();
                return;
            }

            ItemPropertyData equipItemData = itemData;
            ItemEquipMeta itemEquipMeta = equipItemData.GetEquipMeta();

            
            if (!itemEquipMeta.CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob()))
            {
                DequeueQuickUseItemAndShowNext();
                return;
            }
            foreach (var kv in itemEquipMeta.NeedAttrPoints)
            {
                if (Singleton<HeroModel>.Instance.GetIntProp((PropCode)kv.Key) < kv.Value)
                {
                    DequeueQuickUseItemAndShowNext();
                    return;
                }
            }
                
            var equipTipsNoPopup = Singleton<SettingModel>.Instance.GetBool(SystemType.EquipTipsNoPopup);
            if (equipTipsNoPopup)
            {
                DequeueQuickUseItemAndShowNext();
                return;
            }
            
            EnumEquipPos equipPos = equipItemData.GetEquipMeta().EquipPos;
            // Compares the recorded history id for the slot with this item's Attr_ItemId.
            if (Singleton<EquipModel>.Instance.GetHistoryEquipedId((int)equipPos) == equipItemData.GetIntValue(PropCode.Attr_ItemId, false))
            {
                DequeueQuickUseItemAndShowNext();
                return;
            }
                
            ItemPropertyData equipedItemData = null;
            // For the WenShi slot, the current item comes from OrnamentModel's selection instead
            // of EquipModel.
            if (equipPos == EnumEquipPos.WenShi)
            {
                equipedItemData = Singleton<OrnamentModel>.Instance.GetSelItem();
            }
            else
            {
                equipedItemData = Singleton<EquipModel>.Instance.GetEquipDataByPos((int)equipPos);
            }
            
            //装备和背包装备评分比较
            int localEquipedScore = equipedItemData == null ? 0 : equipedItemData.GetEquipScore();
            var equipedScore = equipItemData.GetEquipScore();
            // With nothing equipped the prompt always shows. Example: equipped 120 against new 150
            // shows the prompt; 150 against 150 drops the item.
            if (equipedItemData != null && localEquipedScore >= equipedScore)
            {
                DequeueQuickUseItemAndShowNext();
                return;
            }
            
            _isShowQuickUseItemView = true;
            Singleton<ToolManager>.Instance.ShowItemTip(itemData, ItemEquipTipSource.GetNewEquip);
            return;
        }
        
        //其他种类道具的提示 
        ItemMeta itemCfg = itemData != null ? Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemData.GetItemId()) as ItemMeta : null;
        if (itemCfg != null && itemCfg.QuickUseType != EnumQuickUseType.NoQuickUse)
        {
            _isShowQuickUseItemView = true;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsQuickEquipWearView, 0, false, itemData);
            return;
        }
        
        //兼容处理
        DequeueQuickUseItemAndShowNext();
    }
    
    //判断能否穿戴
    private bool CheckCanEquip(ItemEquipMeta itemEquipMeta, ItemMeta itemMeta)
    {
        // Wearable only if the job is allowed, the hero's level reaches NeedLv and every required
        // attribute point is met.
        bool canWear = true;
        if (itemEquipMeta.CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob()))
        {
            if (Singleton<HeroModel>.Instance.GetLevel() < itemMeta.NeedLv)
            {
                canWear = false;
            }
            else
            {
                foreach (var kv in itemEquipMeta.NeedAttrPoints)
                {
                    if (Singleton<HeroModel>.Instance.GetIntProp((PropCode)kv.Key) < kv.Value)
                    {
                        canWear = false;
                        break;
                    }
                }
            }
        }
        else
        {
            canWear = false;
        }
        
        return canWear;
    }
    //升级查找身上装备
    public void CheckBagEquipByLvUp(PropertyData.Property prop)
    {
        // preIntVal and intVal hold the level before and after the change.
        int preLv = (int)prop.preIntVal;
        int lv = (int)prop.intVal;

        // Snapshot of equipment already in the queue, so it is not queued a second time.
        List<ItemPropertyData> queueCopy = _queueQuickUseItem.ToList();
        List<uint> objIdRealShowPopus = new List<uint>();//已经在弹窗可穿戴ItemData.ObjId
        foreach (ItemPropertyData itemData in queueCopy)
        {
            if (itemData != null && itemData.GetItemKind() == EnumItemKind.EQUIP)
            {
                objIdRealShowPopus.Add(itemData.ObjId);
            }
        }

        foreach (ItemPropertyData itemData in _listBagItemPropertyData)
        {
            if (itemData.GetItemKind() == EnumItemKind.EQUIP && !objIdRealShowPopus.Contains(itemData.ObjId))
            {
                // Enqueues when NeedLv lies in (preLv, lv] and NeedJob contains the current job.
                // Example: going from level 10 to 12 picks items needing 11 or 12, while one
                // needing 10 was already usable and is skipped.
                int itemNeedLv = itemData.GetItemMeta().NeedLv;
                //如果该装备需要等级介于[上次角色等级,本次角色等级]，则该装备需要入队等待提示
                if (preLv < itemNeedLv && itemNeedLv <= lv &&
                    itemData.GetEquipMeta().NeedJob.Contains((int)Singleton<HeroModel>.Instance.GetJob()))
                {
                    // The first enqueue may show a prompt at once; later ones wait behind it.
                    EnqueueQuickUseItem(itemData);
                }
            }
        }
    }

    //个性化弹窗数据检查接口，入队待显示
    public void ReCheckBagEquip()
    {
        // Shows at most one dialog. At the first wearable bag equipment that beats the equipped
        // item in its slot, or fills an empty slot, a confirm dialog opens whose OK jumps to
        // interface 1, and the scan stops.
        EquipModel equipModel = Singleton<EquipModel>.Instance;
        foreach (ItemPropertyData itemData in _listBagItemPropertyData)
        {
            if (itemData.GetItemKind() == EnumItemKind.EQUIP)
            {
                ItemEquipMeta equipMeta = itemData.GetEquipMeta();
                if (equipMeta != null)
                {
                    EnumEquipPos equipPos = equipMeta.EquipPos;
                    // CheckCanEquip repeats this job test and adds the level and attribute-point
                    // tests.
                    if (equipMeta.CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob()) && CheckCanEquip(equipMeta, itemData.GetItemMeta()))
                    {
                        ItemPropertyData equipedItemData = equipModel.GetEquipDataByPos((int)equipPos);

                        //装备和背包装备评分比较
                        int localEquipedScore = equipedItemData == null ? 0 : equipedItemData.GetEquipScore();
                        var equipedScore = itemData.GetEquipScore();
                        if (equipedItemData == null || localEquipedScore < equipedScore)
                        {
                            Singleton<ToolManager>.Instance.ShowCheck(
                                "",
                                LanguageManager.Get("ReCheckBagEquip"),
                                () =>
                                {
                                    Singleton<InterfaceJumpManager>.Instance.JumpInterface(1);
                                },
                                null,
                                UIParamTipCheck.CtType.OkAndCancel, 
                                "",
                                "", 
                                0,
                                UIParamTipCheck.KeepType.Cancel, 
                                "");
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 仅在绑包开启时监测当前穿戴
    /// </summary>
    public void CheckEquip()
    {
        // Works on a snapshot of the queue. For each queued equipment now usable by level and job,
        // it appends that item at the tail again and then removes the head, which clears the
        // showing flag and evaluates the next head.
        List<ItemPropertyData> queueCopy = _queueQuickUseItem.ToList();
        foreach (ItemPropertyData itemData in queueCopy)
        {
            if (itemData != null && itemData.GetItemKind() == EnumItemKind.EQUIP)
            {
                if (itemData.GetItemMeta().NeedLv <= Singleton<HeroModel>.Instance.GetLevel() &&
                    itemData.GetEquipMeta().NeedJob.Contains((int)Singleton<HeroModel>.Instance.GetJob()))
                {
                    EnqueueQuickUseItem(itemData);
                    DequeueQuickUseItemAndShowNext();
                }
            }
        }
    }
    
    /// <summary>
    /// 添加奖励
    /// </summary>
    /// <param name="item"></param>
    public void AddRewardShow(ParamTipsRewardView item)
    {
        _listShows.Enqueue(item);
    }

    /// <summary>
    /// 取出奖励
    /// </summary>
    /// <returns></returns>
    public ParamTipsRewardView GetRewardShow()
    {
        // Returns null when no tip is waiting.
        if (_listShows.Count > 0)
        {
            return _listShows.Dequeue();
        }
        return null;
    }
    /// <summary>
    /// 清除奖励列表
    /// </summary>
    public void ClearRewardShow()
    {
        _listShows.Clear();
    }

    /// <summary>
    /// 整理背包
    /// </summary>
    public void OnAutotidyBagGrid()
    {
        // Re-sorts every grid in place, including All.
        foreach (var grid in _bagGridMap.Values)
        {
            grid.Sort();
        }
    }
    
    /*
     * 使用道具
     */
    public void UseItem(uint objId, int count = 1)
    {
        // Unknown object ids are ignored. Pets are refused once the pet count reaches PetMaxNum
        // from GlobalDB row 0, and items with a positive MaxLevel are refused once the hero's
        // level exceeds it. Everything else goes through the count check, whose success callback
        // sends the use request.
        var item = GetItemPropertyDataInBagByObjId(objId);
        if (item == null)
        {
            return;
        }
        
        if (item.GetItemMeta().Kind == EnumItemKind.PET)
        {
            var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            //判断是否满蛋数量
            if (Singleton<PetModel>.Instance.GetPetPropertyDatasByProp(EnumElementProperty.Ele_1, true).Count >= globalMeta.PetMaxNum)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemMoudle_UseErr_8"));
                return;
            }
        }
        if (item.GetItemMeta().MaxLevel > 0 && Singleton<HeroModel>.Instance.GetLevel() > item.GetItemMeta().MaxLevel){
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI13"));
            return;
        }
         
        //用之前道具数量检查
        CheckItemCount(item.GetItemId(), count, () =>
        {
            // Item id 22 is routed through the confirmation in UseConfessionItem instead of being
            // sent directly.
            if(item.GetItemId() == 22)
            {
                UseConfessionItem(item, count);
            }
            else
            {
                Singleton<ItemModule>.Instance.SendItemUse(objId, count);
            }
        }, null);
    }
    
    /// <summary>
    /// Reads the hero's Attr_PkExp time and the PkExpRed value, scales both by 1.5, and shows a
    /// confirm dialog with the state and time before and after using count items. Nothing is shown
    /// when Attr_PkExp is not positive.
    /// </summary>
    private void UseConfessionItem(ItemPropertyData item, int count)
    {
        int pkExpTime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PkExp);
        if(pkExpTime <= 0) {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PVP_09");
            return;
        }
        var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        int pkExpRed = globalMeta.PkExpRed;
        ItemMeta itemMeta = item.GetItemMeta();
		
        //语言table获得描述           
        string tempDay = LanguageManager.Get("Time_01");
        string tempHour = LanguageManager.Get("Time_02");
        string tempMin = LanguageManager.Get("Time_03");
		
        // Example: pkExpTime 1000, pkExpRed 400, TypeValue "200" and count 2 give used1 600,
        // totalTime1 1500 and leftTime1 1500 - 600 = 900.
        int used1 = (int)(pkExpRed * 1.5f);
        int totalTime1 = (int)(pkExpTime * 1.5f);
        // int.Parse throws FormatException if TypeValue is not an integer.
        int leftTime1 = totalTime1 - (int)(int.Parse(itemMeta.TypeValue) * count * 1.5f);
		
        // Runs only on OK. The checks are repeated because the time or count may change while the
        // dialog is open.
        System.Action useFunc = () => {
            // 再次检查当前忏悔时间
            if((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PkExp) <= 0) {
                return;
            }
            // 道具数量检查
            if (!CheckItemCount(item.GetItemId(), count))
            {
                return;
            }
            Singleton<ItemModule>.Instance.SendItemUse(item.ObjId, count);
        };
        
        string useTime1;
        string stateTemp1, stateTemp2;
        // Continuing the example, 1000 >= 400, so the current time shown is 1500 - 600 = 900
        // seconds with PvPState_02; below PkExpRed the full scaled time is shown with PvPState_01.
        if(pkExpTime >= pkExpRed)
        {
            useTime1 = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(totalTime1 - used1, false, tempDay, tempHour, tempMin);
            stateTemp1 = LanguageManager.Get("PvPState_02");
        }
        else
        {
            useTime1 = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(totalTime1, false, tempDay, tempHour, tempMin);
            stateTemp1 = LanguageManager.Get("PvPState_01");
        }
        
        // With leftTime1 900 > 600, the after-use time is 300 with PvPState_02. When leftTime1 is
        // not positive, the PVP_08 text shows only the current state.
        if(leftTime1 > 0)
        {
            string useTime2;
            if(leftTime1 > used1)
            {
                useTime2 = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(leftTime1 - used1, false, tempDay, tempHour, tempMin);
                stateTemp2 = LanguageManager.Get("PvPState_02");
            }
            else
            {
                useTime2 = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(leftTime1, false, tempDay, tempHour, tempMin);
                stateTemp2 = LanguageManager.Get("PvPState_01");
            }
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("PVP_07", stateTemp1, useTime1, stateTemp2, useTime2), useFunc, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "");
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("PVP_08", stateTemp1, useTime1), useFunc, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "");
        }

    }
    
    
    
    /*
     * 判断背包是否超载
     */
    public EnumBagCapacity IsBagOverload()
	{
        // Empty below capacity. At or above capacity the result is Overflow when the capacity is
        // exactly 510, otherwise Overload. Example: 100 items with capacity 120 gives Empty, 120
        // items gives Overload.
        var maxPackage = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage);
        if (_listBagItemPropertyData.Count < maxPackage)
        {
             return EnumBagCapacity.Empty;
        }
	    else if (maxPackage == 510)
	    {
		    return EnumBagCapacity.Overflow;
	    }
	    else
	    {
		    return EnumBagCapacity.Overload;
	    }
	    
	}
    
    /* 一键激活  */
    public void UseAllACItem()
    {
        // Uses every FUNCTION item of type 0, sending one request per stack with its whole count;
        // each call still passes through UseItem's checks.
        List<ItemPropertyData> functions = GetBagItemsByKind(EnumItemKind.FUNCTION);
        for (int i = 0; i < functions.Count; i++)
        {
            var item = functions[i];
            // 可使用
            if (item.GetItemType() == 0)
            {
                UseItem(item.ObjId, item.GetItemCount());
            }
        }
    }
    
    /* 一键开启  */
    public void UseAllGiftItem()
    {
        // Same pattern for GIFTBAG items of type 3 or 1, one whole-stack request per stack.
        List<ItemPropertyData> giftBags = GetBagItemsByKind(EnumItemKind.GIFTBAG);
        for (int i = 0; i < giftBags.Count; i++)
        {
            var item = giftBags[i];
            // 普通or随机礼包
            if (item.GetItemType() == 3 || item.GetItemType() == 1)
            {
                UseItem(item.ObjId, item.GetItemCount());
            }
        }
    }

    /// <summary>
    /// 一键装备
    /// </summary>
    public void UseAllEquip()
    {
        // The equipment list is taken once here and reused after the delay, so the second pass
        // does not see changes made by the first.
        List<ItemPropertyData> itemPropertyDatas = GetBagItemsByKind(EnumItemKind.EQUIP);
        var enumEquipPos = (EnumEquipPos[])Enum.GetValues(typeof(EnumEquipPos));
        //1. 按优先级额外古穿戴装备
        for (int i = 0; i < Constant.PriorityAutoEquip.Count; i++)
        {
            EnumEquipPos triggerPos = Constant.PriorityAutoEquip[i];
            UseEquipByPos(triggerPos, itemPropertyDatas);
        }
        
        // Slots in Constant.PriorityAutoEquip were handled above in that list's order; all other
        // enum slots follow after 0.5 seconds, skipped if hero data is gone by then.
        Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, () =>
        {
            if (Singleton<HeroModel>.Instance.heroData == null)
            {
                return;
            }
            
            //2. 轮询其他装备
            for(int i = 0; i < enumEquipPos.Length; i++)
            {
                EnumEquipPos equipPos = enumEquipPos[i];
                if (!Constant.PriorityAutoEquip.Contains(equipPos))
                {
                    UseEquipByPos(equipPos, itemPropertyDatas);
                }
            }
        });
    }

    /// <summary>
    /// Picks, for this slot, the bag equipment with the highest score strictly above the equipped
    /// one, using 0 when the slot is empty. Only items that report as equipment and whose NeedJob
    /// contains the job count. It sends one equip request. Example: equipped 80 with candidates 70,
    /// 90 and 85 sends the 90; on equal top scores the first found is kept.
    /// </summary>
    private void UseEquipByPos(EnumEquipPos equipPos, List<ItemPropertyData> itemPropertyDatas)
    {
        ItemPropertyData equipedItemData = Singleton<EquipModel>.Instance.GetEquipDataByPos((int)equipPos);
        ItemPropertyData maxItemData = null;

        var maxScore = equipedItemData == null ? 0 : equipedItemData.GetEquipScore();
        for (int i = 0; i < itemPropertyDatas.Count; i++)
        {
            ItemPropertyData itemData = itemPropertyDatas[i];
            if (itemData.GetEquipPosByMeta() == equipPos && itemData.GetIsEquip() && itemData.GetEquipMeta().NeedJob.Contains((int)Singleton<HeroModel>.Instance.GetJob()))
            {
                if (itemData.GetEquipScore() <= maxScore)
                {
                    continue;
                }
                maxScore = itemData.GetEquipScore();
                maxItemData = itemData;
            }
        }

        if (maxItemData != null)
        {
            Singleton<ItemModule>.Instance.SendUseEquip(maxItemData.ObjId, (uint)equipPos);
        }
    }
    
    #region 道具锁
    /// <summary>
    /// Null until LockItemId is first read, which loads it from save data.
    /// </summary>
    private List<int> _lockItemId;
    /// <summary>
    /// Lazy getter; every access goes through it except the null test in the removal branch of
    /// SetLockItemData.
    /// </summary>
    public List<int> LockItemId
    {
        get
        {
            if (_lockItemId == null)
            {
                LoadLockItemData();
            }

            return _lockItemId;
        }
    }

    /// <summary>
    /// 设置变量id列表
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="isAdd"></param>
    public void SetLockItemData(int itemId, bool isAdd, bool isSave = true, bool isTips = true)
    {
        // Adding stores and tips only ids not already present. Removing is skipped entirely, with
        // no save or event, if the list was never loaded; otherwise it removes the id and shows
        // the tip even if the id was absent. With isSave, the list is written and OnItemLock is
        // broadcast.
        if (isAdd)
        {
            if (!LockItemId.Contains(itemId))
            {
                LockItemId.Add(itemId);
                if(isTips)
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ItemTipsUI9");
            }
        }
        else
        {
            if (_lockItemId == null)
            {
                return;
            }
            LockItemId.Remove(itemId);
            if(isTips)
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ItemTipsUI10");
        }

        if (isSave)
        {
            SaveLockItemData();
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnItemLock);
        }
    }

    /// <summary>
    /// 读取本地数据
    /// </summary>
    public void LoadLockItemData()
    {
        // Assigned before parsing so that the SetLockItemData calls below, which read LockItemId,
        // find a non-null list and do not reload recursively.
        _lockItemId = new List<int>();
        //读取数据
        string saveData = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.LockItem);
        if (string.IsNullOrEmpty(saveData))
        {
            return;
        }
        // The saved form is comma-separated ids. Entries that fail to parse, or whose ItemDB row
        // is missing or is neither FRAGMENT_INLAY nor RUNE, are skipped.
        string[] keyArray = saveData.Split(",");

        foreach (var item in keyArray)
        {

             if (int.TryParse(item, out int result))
            {
                //检查该类型道具是否存在
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, result) as ItemMeta;
               //只操作镶嵌和符文数据
                if (itemMeta != null && (itemMeta.Kind == EnumItemKind.FRAGMENT_INLAY || itemMeta.Kind == EnumItemKind.RUNE))
                {
                    // isSave and isTips are false, so loading neither rewrites the save nor shows
                    // a tip per id.
                    SetLockItemData(result, true, false, false);
                }
            }
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveLockItemData()
    {
        // Inverse of LoadLockItemData: the ids joined by commas.
        string saveData = string.Join(",", LockItemId.ToArray()); //数组转string
        Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.LockItem, saveData);
    }
    /// <summary>
    /// 是否锁住道具
    /// </summary>
    /// <param name="ItemId"></param>
    /// <returns></returns>
    public bool IsLockItem(int ItemId)
    {
        // Loads the list on first use.
        return LockItemId.Contains(ItemId);
    }

    #endregion

    /// <summary>
    /// 宝龙的道具特殊处理
    /// </summary>
    /// <param name="typeValue"></param>
    /// <returns></returns>
    public List<int> GetFragmentInlayTypeValue(string typeValue)
    {
        // Splits on ':' and parses each part; for example "3:5" gives [3, 5]. Null or empty input
        // gives an empty list, and a non-numeric part throws FormatException.
        List<int> values = new List<int>();
        if (string.IsNullOrEmpty(typeValue)) return values;
        string[] typeValues = typeValue.Split(":");
        for (var i = 0; i < typeValues.Length; i++)
        {
            values.Add(int.Parse(typeValues[i]));
        }
        return values;
    }

    public ItemPropertyData GetItemInAllBagByObjId(uint objID)
    {
        // Looks in the bag, equipped, warehouse, ornament and inlay models in that order and
        // returns the first hit, or null.
        return Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objID)
               ?? Singleton<EquipModel>.Instance.GetEquipDataByObjId(objID)
               ?? Singleton<WarehouseModel>.Instance.GetItemPropertyDataInWarehouseByObjId(objID)
               ?? Singleton<OrnamentModel>.Instance.GetItemDataByObjId(objID)
               ?? Singleton<FragmentInlayModel>.Instance.GetItemPropertyDataInBagByObjId(objID);
    }
    public ItemPropertyData GetItemInAllBagByUID(int uid)
    {
        // Same search by unique id, with WingModel added as the last source.
        return Singleton<ItemModel>.Instance.GetItemDataByUniqueId(uid)
               ?? Singleton<EquipModel>.Instance.GetItemDataByUniqueId(uid)
               ?? Singleton<WarehouseModel>.Instance.GetItemPropertyDataInWarehouseByUniqueId(uid)
               ?? Singleton<OrnamentModel>.Instance.GetItemDataByUniqueId(uid)
               ?? Singleton<FragmentInlayModel>.Instance.GetItemDataByUniqueId(uid)
                ?? Singleton<WingModel>.Instance.GetItemDataByUniqueId(uid)
            ;
    }

    /// <summary>
    /// Splits ItemSource on ';' and drops empty parts, so "5_1;;7" gives ["5_1", "7"]. A null meta
    /// or a blank source gives an empty list.
    /// </summary>
    public List<string> GetJumpStrList(ItemMeta itemMeta)
    {
        if (string.IsNullOrWhiteSpace(itemMeta?.ItemSource))
        {
            return new List<string>();
        }

        return itemMeta.ItemSource.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
    }
    
    /// <summary>
    /// 直接获取一个限时礼包元数据方便获取参数 
    /// 返回null的话可能是这是一个无效的限时礼包表
    /// </summary>
    /// <param name="jumpStr"></param>
    /// <returns></returns>
    public FunctionInterfaceLinkMeta GetJumpInterfaceLinkMeta(string jumpStr)
    {
        // Only the part before the first '_' is used, parsed as a FunctionInterfaceLinkDB id; a
        // non-numeric head or an input with no parts gives null.
        var jumpStrSplit = jumpStr.Split('_', StringSplitOptions.RemoveEmptyEntries);
        if (jumpStrSplit.Length == 0)
        {
            return null;
        }

        if (int.TryParse(jumpStrSplit[0], out var jumpId))
        {
            return Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, jumpId) as FunctionInterfaceLinkMeta;
        }

        return null;
    }
    
    
    /// <summary>
    /// 根据jumpStr跳转到指定界面
    /// </summary>
    /// <param name="jumpStr"></param>
    /// <returns></returns>
    public bool JumpToView(string jumpStr, int itemID = 0)
    {
        // The head segment is the jump id. For the self-select tips id, the second segment lists
        // ':'-separated item ids, and the first one held in the bag opens TipsSelfSelectView; if
        // none is held, a tip is shown and false returned. Any other id is passed to
        // InterfaceJumpManager together with itemID.
        var jumpStrSplit = jumpStr.Split('_', StringSplitOptions.RemoveEmptyEntries);
        if (jumpStrSplit.Length == 0)
        {
            return false;
        }

        if (int.TryParse(jumpStrSplit[0], out var jumpId))
        {
            if (jumpId == InterfaceJumpManager.TipsSelfSelectViewId)
            {
                //特殊处理 jumpStrSplit[1]备选获取道具 实际上激活的只有最前面的一个
                ItemPropertyData mainItem = null;
                var itemCanSelect = jumpStrSplit[1].Split(':', StringSplitOptions.RemoveEmptyEntries);
                foreach (var canSelectItemIdStr in itemCanSelect)
                {
                    if (int.TryParse(canSelectItemIdStr, out var canSelectItemId))
                    {
                        mainItem = Singleton<ItemModel>.Instance.GetItemDataByItemId(canSelectItemId);
                        if (mainItem != null)
                        {
                            break;
                        }
                    }
                }

                if (mainItem != null)
                {
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsSelfSelectView, 0, false, mainItem);
                    return true;
                }
                
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI11"));
                return false;
            }
            
            return Singleton<InterfaceJumpManager>.Instance.JumpInterface(jumpId, "", itemID);
        }
        return false;
    }
    
    /// <summary>
    /// 获取能够选择物品中物品itemId的自选礼包
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public ItemPropertyData GetItemDataBySelfSelectItemId(int itemId)
    {
        // Returns the first GIFTBAG of type 2 in bag order whose TypeValue item list contains
        // itemId, or null.
        for (int i = 0; i < _listBagItemPropertyData.Count; i++)
        {
            ItemPropertyData itemdata = _listBagItemPropertyData[i];
            var itemMeta = itemdata.GetItemMeta();
            //自选礼包
            if (itemMeta.Kind == EnumItemKind.GIFTBAG && itemMeta.Type == 2)
            {
                if (Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(itemMeta.TypeValue).Any(x => x.itemId == itemId))
                {
                    return itemdata;
                }
            }
        }
        return null;
    }
}
