/*
 * Keeps the guard items worn in each slot and the currently selected slot. The state is replaced
 * wholesale from server data by UpdateAllData and patched by success callbacks for putting on,
 * taking off and property updates. Each of these changes broadcasts UI events so the views
 * refresh. The lookups read either the worn map or the config tables, and the list of guard items
 * is built from config once and then cached.
 */
using System.Collections.Generic;
using System.Linq;

public class GuardModel : Singleton<GuardModel>
{
    //佩戴位置 物品
    private Dictionary<int, ItemPropertyData> _items = new Dictionary<int, ItemPropertyData>();
    /// <summary>
    /// Stays 0 until server data or OnChangeSlot sets it, and Clear puts it back to 0.
    /// </summary>
    private int _selSlot = 0;
    //套装初始id
    private List<ItemMeta> _guardIdxs = null;


    /// <summary>
    /// Does not stop at the first match, so every worn entry with that ObjId is updated, and all
    /// three events fire even when none matched.
    /// </summary>
    public void SetEquipProp(NetCmd.ObjProperty objProp)
    {
        foreach (var kvp in _items)
        {
            if (kvp.Value.ObjId == objProp.ObjID)
            {
                kvp.Value.UpdateProperties(objProp.Objprops);
            }

        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnEquipChange);

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshDataAll);

    }

    /// <summary>
    /// 更新数据 startRoleData startScene
    /// </summary>
    public void UpdateAllData(NetCmd.GuardAllData proto)
    {
        _selSlot = proto.SelectSlot;
        // Clearing before refilling makes slots missing from the proto empty, and keeps Add from
        // throwing on keys already held.
        _items.Clear();
        foreach (var entry in proto.ItemMap)
        {
            ItemPropertyData data = new ItemPropertyData(entry.Value.Objprops, entry.Value.ObjID);
            _items.Add(entry.Key, data);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshDataAll);
    }

    /// <summary>
    /// 改变选中位置
    /// </summary>
    /// <param name="slot"></param>
    public void OnChangeSlot(int slot)
    {
        // The slot is not checked against the worn map, so GetSelItem returns null when the new
        // slot is empty.
        _selSlot = slot;
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardUI_03"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshDataAll);
    }

    /// <summary>
    /// 合成成功回调
    /// </summary>
    public void OnComposite()
    {
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardUI_04"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardComposite);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshDataAll);
    }

    /// <summary>
    /// 佩戴成功回调
    /// </summary>
    public void OnPutOn(uint objId, int pos)
    {
        // Insert or replace by position. The item is taken from the bag by objId, so the bag must
        // already hold it when this runs.
        if (_items.ContainsKey(pos))
        {
            _items[pos] = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objId);
        }
        else
        {
            _items.Add(pos, Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objId));
        }
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardUI_05"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardPutOn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshDataAll);
    }

    /// <summary>
    /// 卸下回调
    /// </summary>
    public void OnTackOff(int pos)
    {
        // Remove on an empty position does nothing, but the tip and events are still sent.
        _items.Remove(pos);
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardUI_06"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardTackOff);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuardRefreshDataAll);
    }

    //获取当前选中位置
    public int GetSelSlot()
    {
        return _selSlot;
    }
    //获取当前选中物品
    public ItemPropertyData GetSelItem()
    {
        ItemPropertyData data = null;
        if (_items.ContainsKey(_selSlot))
            data = _items[_selSlot];
        return data;
    }
    //获取对应位置属性数据
    public ItemPropertyData GetItemBySlot(int slot)
    {
        _items.TryGetValue(slot, out ItemPropertyData p);
        return p;
    }
    //获取对应位置物品数据
    public ItemMeta GetItemMetaBySlot(int slot)
    {
        ItemMeta meta = null;
        // The slot number is used directly as the GuardDB key, and a missing row gives a null
        // result.
        GuardMeta guardMeta = Singleton<DaoManager>.Instance.Query(DBName.GuardDB, slot) as GuardMeta;
        if (guardMeta != null)
        {
            meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, guardMeta.ItemIdx) as ItemMeta;
        }

        return meta;
    }

    //判断是否配置了普通(1级)合成来合成神兵
    public bool GetOwnCommonComposite(int slot)
    {
        bool hasCompose = false;
        GuardMeta guard = Singleton<DaoManager>.Instance.Query(DBName.GuardDB, slot, false) as GuardMeta;
        if (guard != null)
            hasCompose = Singleton<DaoManager>.Instance.Query(DBName.GuardComposeDB, GuardComposeDao.ConvertId(guard.ItemIdx, 1), false) is GuardComposeMeta;
        return hasCompose;
    }
    //获取神兵位置数据
    public List<ItemPropertyData> GetItemList()
    {
        // Returns a new list in dictionary order, so callers may change it without touching the
        // worn map.
        return _items.Values.ToList();
    }
    //通过唯一id获取道具属性数据
    public ItemPropertyData GetItemDataByUniqueId(int uid)
    {
        ItemPropertyData data = null;
        // Returns the first match in enumeration order, or null when nothing matches.
        foreach (var kvp in _items)
        {
            if (kvp.Value.GetUniqueId() == uid)
            {
                data = kvp.Value;
                break;
            }
        }
        return data;
    }
    //通过无id获取道具属性数据
    public ItemPropertyData GetItemDataByObjId(uint obj)
    {
        ItemPropertyData data = null;
        foreach (var kvp in _items)
        {
            if (kvp.Value.ObjId == obj)
            {
                data = kvp.Value;
                break;
            }
        }
        return data;
    }
    public bool IsGuardByItemIdx(int idx)
    {
        bool isGuard = false;
        // Does a linear scan over the cached config list, so it only finds items that pass both
        // filters in GetGuardItemIdxList.
        List<ItemMeta> guardItems = Singleton<GuardModel>.Instance.GetGuardItemIdxList();
        for (int i = 0; i < guardItems.Count; i++)
        {
            if (guardItems[i].ItemIdx == idx)
            {
                isGuard = true;
                break;
            }
        }
        return isGuard;
    }

    /// <summary>
    /// 筛选出gurad数据
    /// </summary>
    /// <returns></returns>
    public List<ItemMeta> GetGuardItemIdxList()
    {
        // Built on first call and kept for the life of the singleton. It keeps only GuardDB items
        // whose Kind is EQUIP and whose equip row has EquipPos Guard.
        if (_guardIdxs == null)
        {
            _guardIdxs = new List<ItemMeta>();
            List<IMeta> guardMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.GuardDB);
            for (int i = 0; i < guardMetas.Count; i++)
            {
                GuardMeta guardMeta = guardMetas[i] as GuardMeta;
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, guardMeta.ItemIdx) as ItemMeta;
                if (itemMeta.Kind == EnumItemKind.EQUIP)
                {
                    ItemEquipMeta equipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, itemMeta.ItemIdx) as ItemEquipMeta;
                    if (equipMeta.EquipPos == EnumEquipPos.Guard)
                    {
                        _guardIdxs.Add(itemMeta);
                    }
                }
            }
        }
        return _guardIdxs;
    }

    public void Clear()
    {
        _selSlot = 0;
        _items.Clear();
    }

    public override void Dispose()
    {
    }
}
