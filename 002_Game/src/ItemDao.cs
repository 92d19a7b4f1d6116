/*
 * Builds the item lookup from ItemDB. Rows are keyed by ItemIdx, positive PropCodes are mapped
 * back to item ids, and gold and challenger equipment ids are grouped by the Grade found in
 * ItemEquipDB. Query falls back to a fixed default row when an id is missing, and
 * TryGetItemIdByProp resolves a PropCode to an item id.
 */
using System.Collections.Generic;

public class ItemDao : DaoBase
{
    public Dictionary<int, ItemMeta> _dictData = new Dictionary<int, ItemMeta>();

    // <propcode,itemidx>
    public Dictionary<int, int> _dicPropceodeToId = new Dictionary<int, int>();

    public ItemDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.ItemDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                ItemMeta meta = new ItemMeta();
                meta.Init(db[i]);

                int id = meta.ItemIdx;
                // Add throws on a duplicate ItemIdx, stopping the load.
                _dictData.Add(id, meta);

                // Only positive PropCodes are indexed; the first item claiming a PropCode keeps
                // it, and later claimants are only logged as config errors.
                if (meta.PropCode > 0)
                {
                    int itemIdx;
                    if (_dicPropceodeToId.TryGetValue(meta.PropCode, out itemIdx))
                    {
                        Logger.LogError(string.Format("请检查配置[D-道具表-Item] PropCode:{0}重复，重复ItemIdx [{1}] [{2}]", meta.PropCode, itemIdx, id));
                    }
                    else
                    {
                        _dicPropceodeToId[meta.PropCode] = id;
                    }
                }

                // 黄金装备分组索引
                if (meta.Kind == EnumItemKind.GOLD_EQUIP)
                {
                    // Needs a matching ItemEquipDB row for this id to read its Grade. The grade
                    // dictionaries are declared below but are field-initialised before the
                    // constructor body runs.
                    var equipMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, id, true) as ItemEquipMeta;

                    List<int> listId = null;
                    // Creates the grade's list on first use, so each grade maps to its ids in
                    // table order.
                    if (!goldEquipGrade.TryGetValue(equipMeta.Grade, out listId))
                    {
                        listId = new List<int>();
                        goldEquipGrade.Add(equipMeta.Grade, listId);
                    }
                    listId.Add(id);
                }
                // 挑战装备分组索引
                if (meta.Kind == EnumItemKind.CHALLENGER_EQUIP)
                {
                    var equipMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, id, true) as ItemEquipMeta;

                    List<int> listId = null;
                    if (!challengerEquipGrade.TryGetValue(equipMeta.Grade, out listId))
                    {
                        listId = new List<int>();
                        challengerEquipGrade.Add(equipMeta.Grade, listId);
                    }
                    listId.Add(id);
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        ItemMeta val = null;
        _dictData.TryGetValue(key, out val);
        // Missing ids fall back to the row stored under 9999999; if that row is also absent the
        // result is null.
        if (val == null)
        {
            _dictData.TryGetValue(9999999, out val);
        }
        return val;
    }

    public override List<IMeta> QueryAll()
    {
        var list = new List<IMeta>();
        foreach (var val in _dictData.Values)
        {
            list.Add(val);
        }

        return list;
    }

    /// <summary>
    /// 尝试通过prop获取id
    /// </summary>
    /// <param name="prop"></param>
    /// <returns>不存在返回 0</returns>
    public int TryGetItemIdByProp(int prop)
    {
        if (_dicPropceodeToId.ContainsKey(prop))
        {
            return _dicPropceodeToId[prop];
        }
        return 0;
    }

    /// <summary>
    /// 黄金装备分组索引
    /// </summary>
    public Dictionary<int, List<int>> goldEquipGrade = new Dictionary<int, List<int>>();

    /// <summary>
    /// 挑战装备分组索引
    /// </summary>
    public Dictionary<int, List<int>> challengerEquipGrade = new Dictionary<int, List<int>>();
}
