/*
 * Tracks the player's worn ornaments by slot, along with the selected slot, by mirroring server
 * messages. A full sync replaces everything. Put-on, take-off, slot change, composite and property
 * updates patch the state, and each of these handlers broadcasts OrnamentRefreshDataAll. Slot
 * metadata comes from config tables. A list of ornament items whose equip position is WenShi is
 * built on first use and answers whether an item index is an ornament.
 */
using Google.Protobuf.Collections;
using NetCmd;
using System.Collections.Generic;
using System.Linq;

public class OrnamentModel : Singleton<OrnamentModel>
{
    /// <summary>
    /// Keyed by slot position; each value is the property data of the item worn there.
    /// </summary>
    private Dictionary<int, ItemPropertyData> _items = new Dictionary<int, ItemPropertyData>();
    private int _selSlot;
    /// <summary>
    /// Filled once by GetWenShiItemIdxList and kept for the model's lifetime; Clear does not reset
    /// it.
    /// </summary>
    private List<ItemMeta> _wenShiIdxs;

    /// <summary>
    /// 同步装备属性
    /// </summary>
    /// <param name="objProp"></param>
    public void SetEquipProp(ObjProperty objProp)
    {
        // Every worn item with the matching ObjId is updated, not only the first one.
        foreach (var item in _items)
        {
            if (item.Value.ObjId == objProp.ObjID)
            {
                item.Value.UpdateProperties(objProp.Objprops);
            }
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshDataAll);
    }
    
    public void UpdateAllData(DecorationAllData proto)
    {
        // Full snapshot: the selected slot and every slot entry are replaced, and the map keys
        // become slot positions.
        _selSlot = (int)proto.SelectSlot;
        _items.Clear();

        foreach (var kv in proto.ItemMap)
        {
            ItemPropertyData data = new ItemPropertyData(kv.Value.Objprops, kv.Value.ObjID);
            _items.Add(kv.Key, data);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshDataAll);
    }

    public void OnChangeSlot(int slot)
    {
        _selSlot = slot;
        ToolManager.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_03"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshDataAll);
    }

    public void OnComposite()
    {
        ToolManager.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_04"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentComposite);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshDataAll);
    }

    public void OnPutOn(uint objId, int pos)
    {
        if (_items.ContainsKey(pos))
        {
            // The item is looked up in the bag by objId, and any previous entry in that slot is
            // overwritten.
            _items[pos] = ItemModel.Instance.GetItemPropertyDataInBagByObjId(objId);
        }
        else
        {
            _items.Add(pos, ItemModel.Instance.GetItemPropertyDataInBagByObjId(objId));
        }
        ToolManager.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_05"));

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentPutOn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshDataAll);
    }

    public void OnTackOff(int pos)
    {
        // Removing an empty slot changes nothing, but the tip and events still fire.
        _items.Remove(pos);
        ToolManager.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_06"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentTackOff);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OrnamentRefreshDataAll);
    }
    
    public int GetSelSlot()
    {
        return _selSlot;
    }

    /// <summary>
    /// Null when nothing is worn in the selected slot.
    /// </summary>
    public ItemPropertyData GetSelItem()
    {
        ItemPropertyData ret = null;
        if (_items.ContainsKey(_selSlot))
        {
            ret = _items[_selSlot];
        }
        
        return ret;
    }

    public ItemPropertyData GetItemBySlot(int slot)
    {
        _items.TryGetValue(slot, out var ret);
        return ret;
    }

    /// <summary>
    /// Resolves a slot's configured item through OrnamentDB and then ItemDB; null when the slot has
    /// no row.
    /// </summary>
    public ItemMeta GetItemMetaBySlot(int slot)
    {
        ItemMeta ret = null;

        var data = DaoManager.Instance.Query(DBName.OrnamentDB, slot, true) as OrnamentMeta;
        if (data != null)
        {
            ret = DaoManager.Instance.Query(DBName.ItemDB, data.ItemIdx, true) as ItemMeta;
        }

        return ret;
    }

    /// <summary>
    /// True when the slot's configured item has an OrnamentComposeDB row under ConvertId(itemIdx,
    /// 1). False when either row is missing.
    /// </summary>
    public bool GetOwnCommonComposite(int slot)
    {
        bool bo = false;
        var data = DaoManager.Instance.Query(DBName.OrnamentDB, slot, false) as OrnamentMeta;
        if (data != null)
        {
            bo = DaoManager.Instance.Query(DBName.OrnamentComposeDB, OrnamentComposeDao.ConvertId(data.ItemIdx, 1), false) is OrnamentComposeMeta;
        }

        return bo;
    }
    
    /// <summary>
    /// Returns a new list, so callers can change it without touching the model; the order follows
    /// the dictionary.
    /// </summary>
    public List<ItemPropertyData> GetItemList()
    {
        return _items.Values.ToList();
    }

    /// <summary>
    /// 根据唯一ID获取已装备的物品数据
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public ItemPropertyData GetItemDataByUniqueId(int uid)
    {
        ItemPropertyData data = null;
        foreach (var item in _items.Values)
        {
            if (item.GetUniqueId() == uid)
            {
                data = item;
                break;
            }
        }

        return data;
    }

    /// <summary>
    /// 根据物件唯一ID获取已拥有的物品数据
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public ItemPropertyData GetItemDataByObjId(uint obj)
    {
        ItemPropertyData data = null;
        foreach (var item in _items.Values)
        {
            if (item.ObjId == obj)
            {
                data = item;
                break;
            }
        }

        return data;
    }

    /// <summary>
    /// A linear scan of the cached ornament list.
    /// </summary>
    public bool IsOrnamentByItemIdx(int idx)
    {
        bool isOrnament = false;
        List<ItemMeta> items = GetWenShiItemIdxList();
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].ItemIdx == idx)
            {
                isOrnament = true;
                break;
            }
        }
        return isOrnament;
    }

    public List<ItemMeta> GetWenShiItemIdxList()
    {
        List<ItemMeta> idxs = _wenShiIdxs;
        // Built on first use. An ornament row counts only when its item is of kind EQUIP and its
        // equip entry sits at WenShi.
        if (idxs == null)
        {
            _wenShiIdxs = new List<ItemMeta>();
            List<IMeta> list = DaoManager.Instance.QueryAll(DBName.OrnamentDB);
            for (int i = 0; i < list.Count; i++)
            {
                OrnamentMeta ornamentMeta = list[i] as OrnamentMeta;
                ItemMeta itemMeta = DaoManager.Instance.Query(DBName.ItemDB, ornamentMeta.ItemIdx, true) as ItemMeta;
                if (itemMeta.Kind == EnumItemKind.EQUIP)
                {
                    ItemEquipMeta equipMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, itemMeta.ItemIdx, true) as ItemEquipMeta;
                    if (equipMeta.EquipPos == EnumEquipPos.WenShi)
                    {
                        _wenShiIdxs.Add(itemMeta);
                    }
                }
            }
            idxs = _wenShiIdxs;
        }
        return idxs;
    }

    /// <summary>
    /// Resets to slot 0 with no worn items and broadcasts no event.
    /// </summary>
    public void Clear()
    {
        _selSlot = 0;
        _items.Clear();
    }

    public override void Dispose()
    {
    }
}
