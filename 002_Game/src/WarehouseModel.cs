/*
 * Holds the client-side warehouse. Each item is kept in a dictionary by object id, in a list in
 * arrival order, in the All BagGrid, and in the BagGrid for its own pack-bag type when one exists.
 * SetWarehouseData loads paged server data: it resets on page 1 and fills and sorts the grids only
 * when the last page arrives. Single add, remove and property messages keep the stores in step and
 * broadcast OnWarehouseChange. Capacity comes from a hero property and from the global table.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;

public class WarehouseModel : Singleton<WarehouseModel>
{
    //仓库属性信息
    private Dictionary<uint, ItemPropertyData> _dictWarehouseItemPropertyData;
    //仓库背包
    private Dictionary<EnumPackbagType, BagGrid> _bagGridMap;
    
    /// <summary>
    /// Same items as the dictionary, in the order received; its count is the used-cell count.
    /// </summary>
    private List<ItemPropertyData> _listWarehoueItemPropertyData;
    
    /// <summary>
    /// An unknown type gets a new empty BagGrid that is not stored in the map, so each such call
    /// returns a fresh empty grid.
    /// </summary>
    public BagGrid GetBagGridByPackbagType(EnumPackbagType packbagType)
    {
        if (_bagGridMap.TryGetValue(packbagType, out var bagGrid))
        {
            return bagGrid;
        }
        
        // 前端未定义的类型
        Logger.LogDebug($"前端未定义的BagGrid {packbagType}");
        bagGrid = new BagGrid(packbagType);
        
        return bagGrid;
    }
    
    public List<ItemPropertyData> GetListWarhoueItgem()
    {
        return _listWarehoueItemPropertyData;
    }

    /// <summary>
    /// 活动是否开启
    /// </summary>
    public bool IsPrivilegeOpen()
    {
        // Open only when the storage privilege value is exactly 1.
        return Singleton<RechargeModule>.Instance.GetPrivilege("storage") == 1;
    }
    
    /// <summary>
    /// 获取仓库容量上限
    /// </summary>
    public int GetWarhouseCountMax()
    {
        return (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MaxPackage);
    }

    public int GetWarhouseCountMaxInCludeUnlock()
    {
        var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
        // Largest key of WarehouseUnlock in global row 0; Max throws InvalidOperationException on
        // an empty map.
        return globalMeta.WarehouseUnlock.Keys.Max();
    }

    /// <summary>
    /// 获取已用格子数量(使用了几个格子)
    /// </summary>
    public int GetItemCellCountUsed()
    {
        return _listWarehoueItemPropertyData.Count;
    }
    
    /// <summary>
    /// 整理BagGrid
    /// </summary>
    public void OnAutotidyBagGrid()
    {
        foreach (var bagGrid in _bagGridMap.Values)
        {
            bagGrid.Sort();
        }
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWarehouseArrangeSuccess);
    }

    public void SetWarehouseData(NetCmd.StorageItem rsp)
    {
        // Page 1 clears all stores, so a load has to start at page 1; later pages append.
        if (rsp.CurPage == 1)
        {
            _listWarehoueItemPropertyData.Clear();
            _dictWarehouseItemPropertyData.Clear();
            ClearBagGridMap();
        }
        
        for (int i = 0, iMax = rsp.StorageItem_.Count; i < iMax; i++)
        {
            var item = new ItemPropertyData(rsp.StorageItem_[i].Objprops, rsp.StorageItem_[i].ObjID);
            // Add throws if an object id repeats within one load.
            _dictWarehouseItemPropertyData.Add(item.ObjId, item);
            _listWarehoueItemPropertyData.Add(item);
        }
        
        // Grids are filled only on the last page. Example with TotalPage 3: pages 1 and 2 fill
        // only the list and dictionary, and page 3 fills and sorts every grid.
        if (rsp.CurPage == rsp.TotalPage)
        {
            for (int i = 0; i < _listWarehoueItemPropertyData.Count; i++)
            {
                var item = _listWarehoueItemPropertyData[i];
                _bagGridMap[EnumPackbagType.All].AddItem(item);
                // Every item goes into All, and also into its own type's grid when that grid
                // exists.
                if (_bagGridMap.TryGetValue(item.GetItemPackbagType(), out var bagGrid))
                {
                    bagGrid.AddItem(item);
                }
            }

            foreach (var bagGrid in _bagGridMap.Values)
            {
                bagGrid.Sort();
            }
            
        }
    }

    public void AddWarehouseItem(NetCmd.ObjProperty objProp)
    {
        var item = new ItemPropertyData(objProp.Objprops, objProp.ObjID);
        // Add throws on an object id already stored, before any list or grid is touched.
        _dictWarehouseItemPropertyData.Add(item.ObjId, item);
        _listWarehoueItemPropertyData.Add(item);
        _bagGridMap[EnumPackbagType.All].AddItem(item);
        if (_bagGridMap.TryGetValue(item.GetItemPackbagType(), out var bagGrid))
        {
            bagGrid.AddItem(item);
        }
        OnWarehouseChange();
    }

    public void RemoveWarehouseItem(uint objId)
    {
        // Unknown object ids are ignored without a broadcast.
        var item = GetItemPropertyDataInWarehouseByObjId(objId);
        if (item != null)
        {
            _listWarehoueItemPropertyData.Remove(item);
            _dictWarehouseItemPropertyData.Remove(objId);
            _bagGridMap[EnumPackbagType.All].SubItem(objId);
            
            // Uses the item's current pack-bag type to find the typed grid it was filed under.
            if (_bagGridMap.TryGetValue(item.GetItemPackbagType(), out var bagGrid))
            {
                bagGrid.SubItem(objId);
            }
            
            OnWarehouseChange();
        }
    }

    public void SetWarehouseItemProp(NetCmd.ObjProperty objProp)
    {
        var item = GetItemPropertyDataInWarehouseByObjId(objProp.ObjID);
        if (item != null)
        {
            // Updates the item in place; its grid membership is not revisited.
            item.UpdateProperties(objProp.Objprops);
            OnWarehouseChange();
        }
    }

    public ItemPropertyData GetItemPropertyDataInWarehouseByObjId(uint objId)
    {
        if (_dictWarehouseItemPropertyData.TryGetValue(objId, out var item))
        {
            return item;
        }
        
        return null;
    }
    
    /// <summary>
    /// 根据UniqueId获取道具
    /// </summary>
    public ItemPropertyData GetItemPropertyDataInWarehouseByUniqueId(int uniqueId)
    {
        // Linear scan that returns the first match, or null.
        foreach (var kv in _dictWarehouseItemPropertyData)
        {
            if(kv.Value.GetUniqueId() == uniqueId)
                return kv.Value;
        }
        // 不应该找不到物品
        return null;
    }

    public bool CheckItemInWarehouse(uint objId)
    {
        return _dictWarehouseItemPropertyData.ContainsKey(objId);
    }

    public bool CheckItemInWarehouseForId(int id)
    {
        var isHasItem = false;
        // Linear scan by item id that stops at the first match.
        foreach (var kv in _dictWarehouseItemPropertyData)
        {
            if (kv.Value.GetItemId() == id)
            {
                isHasItem = true;
                break;
            }
        }

        return isHasItem;
    }

    public override void Dispose()
    {
    }
    
    public void OnWarehouseChange()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWarehouseChange);
    }

    public void Clear()
    {
        // Empties the stores but keeps the same grid objects.
        _dictWarehouseItemPropertyData.Clear();
        _listWarehoueItemPropertyData.Clear();
        ClearBagGridMap();
    }

    public void ClearBagGridMap()
    {
        foreach (var bagGrid in _bagGridMap.Values)
        {
            bagGrid.Clear();
        }
    }

    /// <summary>
    /// Only these five pack-bag types have grids; other types fall back to
    /// GetBagGridByPackbagType's unstored grid.
    /// </summary>
    public WarehouseModel()
    {
        _dictWarehouseItemPropertyData = new Dictionary<uint, ItemPropertyData>();
        
        _listWarehoueItemPropertyData = new List<ItemPropertyData>();
        var bagGridMap = new Dictionary<EnumPackbagType, BagGrid>();
        bagGridMap.Add(EnumPackbagType.All, new BagGrid(EnumPackbagType.All));
        bagGridMap.Add(EnumPackbagType.Item, new BagGrid(EnumPackbagType.Item));
        bagGridMap.Add(EnumPackbagType.Equip, new BagGrid(EnumPackbagType.Equip));
        bagGridMap.Add(EnumPackbagType.Rune, new BagGrid(EnumPackbagType.Rune));
        bagGridMap.Add(EnumPackbagType.Other, new BagGrid(EnumPackbagType.Other));
        _bagGridMap = bagGridMap;
    }
}
